using UnityEngine;

namespace Game
{
    /// <summary>
    /// Base of every menu screen. Update drives UpdateMenu for screens that declare no Update.
    /// </summary>
    public class UIMenuBase : MonoBehaviour
    {
        public GameObject menu_objSelf;

        void Update()
        {
            UpdateMenu();
        }

        public virtual void UpdateMenu()
        {
        }

        public virtual void InitMenuData()
        {
        }

        public virtual void ReleaseMenuData()
        {
        }

        /// <summary>
        /// The button keeps one click handler, so a repeated call replaces the earlier one.
        /// </summary>
        public void AddBtnDelegateEvent(GameObject _btn, UIEventListener.VoidDelegate _handler)
        {
            UIEventListener.Get(_btn).onClick = _handler;
        }
    }
}
