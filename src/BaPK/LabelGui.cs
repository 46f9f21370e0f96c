using UnityEngine;

namespace BaPK
{
    /// <summary>
    /// A text label: Build shows the text in the object's TextMesh and puts the object on its layer.
    /// </summary>
    public class LabelGui : MonoBehaviour
    {
        private string text;
        private int layer;

        public void setText(string text)
        {
            this.text = text;
        }

        public void setLayer(int layer)
        {
            this.layer = layer;
        }

        public void Build()
        {
            gameObject.GetComponent<TextMesh>().text = text;
            gameObject.layer = layer;
        }
    }
}
