/*
 * Contract to load, save and check string data, with a callback registered for when the data is
 * altered.
 */
using System;

namespace DRATEREX.IAP.Base
{
	public interface IDataAccessor
	{
		void SetDataAlteredAction (Action action);
		string LoadData ();
		void SaveData (string data);
		bool DataExists ();
	}
}
