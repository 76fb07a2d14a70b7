/*
 * Declares hooks run before and after serializing or deserializing; the ref fsData parameters let
 * a hook replace the data.
 */
using System;

namespace DRATEREX.Base.FullSerializer {
    public interface fsISerializationCallbacks {
        void OnBeforeSerialize(Type storageType);
        void OnAfterSerialize(Type storageType, ref fsData data);

        void OnBeforeDeserialize(Type storageType, ref fsData data);
        void OnAfterDeserialize(Type storageType);
    }
}
