using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Runs the frame updates of the objects being dragged: DPUpdate every frame while touched,
    /// DPFixedUpdate every physics step while a physics drag lasts. One lasting instance, made on
    /// first use.
    /// </summary>
    public class DPDragManager : MonoBehaviour
    {
        private static DPDragManager instance;

        private readonly List<DPDrag> updated = new List<DPDrag>();
        private readonly List<DPDrag> fixedUpdated = new List<DPDrag>();

        public static DPDragManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject managerObject = new GameObject("DPDragManager");
                    DontDestroyOnLoad(managerObject);
                    instance = managerObject.AddComponent<DPDragManager>();
                }
                return instance;
            }
        }

        public void RegisterDPUpdate(DPDrag drag)
        {
            if (!this.updated.Contains(drag))
            {
                this.updated.Add(drag);
            }
        }

        public void UnRegisterDPUpdate(DPDrag drag)
        {
            this.updated.Remove(drag);
        }

        public void RegisterDPFixedUpdate(DPDrag drag)
        {
            if (!this.fixedUpdated.Contains(drag))
            {
                this.fixedUpdated.Add(drag);
            }
        }

        public void UnRegisterDPFixedUpdate(DPDrag drag)
        {
            this.fixedUpdated.Remove(drag);
        }

        /// <summary>
        /// Copies are walked, since a drag may end (and unregister) inside its update.
        /// </summary>
        private void Update()
        {
            foreach (DPDrag drag in this.updated.ToArray())
            {
                drag.DPUpdate();
            }
        }

        private void FixedUpdate()
        {
            foreach (DPDrag drag in this.fixedUpdated.ToArray())
            {
                drag.DPFixedUpdate();
            }
        }
    }
}
