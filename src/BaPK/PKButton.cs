using UnityEngine;

namespace BaPK
{
    /// <summary>
    /// A button with a collider: a touch on it tells its one listener the button's index.
    /// </summary>
    public class PKButton : MonoBehaviour
    {
        public int buttonIndex;
        private IPKButtonListener pkButtonListener;

        public interface IPKButtonListener
        {
            void PKButton_Clicked(int buttonIndex);
        }

        public void addPKButtonListener(IPKButtonListener pkButtonListener)
        {
            this.pkButtonListener = pkButtonListener;
        }

        void OnMouseUp()
        {
            if (pkButtonListener != null)
                pkButtonListener.PKButton_Clicked(buttonIndex);
        }
    }
}
