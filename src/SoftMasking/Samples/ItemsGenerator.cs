/*
 * Rebuilds the sample list under target. It removes every child, then creates count numbered
 * items. Their colors cycle through a fixed palette from a random start, and their two bar values
 * are random between 0.4 and 1.
 */
using UnityEngine;
using UnityEngine.UI;


namespace SoftMasking.Samples
{
    public class ItemsGenerator : MonoBehaviour
    {
        public RectTransform target;
        public Sprite image;
        public int count;
        public string baseName;
        public Item itemPrefab;

        public void Generate()
        {
            DestroyChildren();

            int i = Random.Range(0, colors.Length);

            for (int k = 0; k < count; ++k)
            {
                var o = Instantiate(itemPrefab);
                o.transform.SetParent(target, false);
                // The D2 format pads the number, so k = 0 yields "01" after baseName.
                o.Set(string.Format("{0} {1:D2}", baseName, k + 1), image, colors[(i + k) % colors.Length], Random.Range(0.4f, 1f), Random.Range(0.4f, 1f));
            }
        }

        void DestroyChildren()
        {
            while (target.childCount > 0)
                DestroyImmediate(target.GetChild(0).gameObject);
        }

        private static readonly Color[] colors = new Color[] {
            Color.red, Color.green, Color.blue,
            Color.cyan, Color.yellow, Color.magenta,
            Color.gray
        };
    }
}
