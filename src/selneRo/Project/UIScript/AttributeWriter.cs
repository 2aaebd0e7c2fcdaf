/*
 * Lays out text as NGUI labels stacked downward under this object. Each label is created from a
 * prefab loaded in Awake, placed at the current offset. Write then advances the offset by the
 * label height. Write_DontChangeLine leaves the offset alone, so the next label starts on the same
 * row. Clear destroys the labels and resets the offset.
 */
using UnityEngine;
using selneRo.Project;
using selneRo.Project.Helper;

namespace selneRo.Project.UIScript
{
    public class AttributeWriter : MonoBehaviour
    {
        public UIFont font;

        /// <summary>
        /// This is the downward offset, in local units, where the next label is placed.
        /// </summary>
        private float curWritePositon;
        private GameObject labelPrefab;

        private void Awake()
        {
            labelPrefab = xGameUtility.FS.LoadUI(UIDefine.NormalLabelPrefab, typeof(GameObject)) as GameObject;
        }

        public Vector2 Write(float headSpace, string content, int fontSize, Color color, int maxLineWidth)
        {
            Vector2 labelSize = Write_DontChangeLine(headSpace, content, fontSize, color, maxLineWidth);
            float lineHeight = labelSize.y;
            curWritePositon += lineHeight;
            return labelSize;
        }

        public Vector2 Write_DontChangeLine(float headSpace, string content, int fontSize, Color color, int maxLineWidth)
        {
            UILabel label = CreateNewLabel();
            if (label == null)
                return Vector2.zero;
            label.bitmapFont = font;
            Transform trans = label.transform;
            trans.localPosition += Vector3.right * headSpace;
            // Font size is applied as scale, so relativeSize is in per-unit terms and the returned
            // size is multiplied by fontSize. Example: relativeSize (3.5,1) at fontSize 20 returns
            // (70,20).
            trans.localScale = new Vector3(fontSize, fontSize, 1);
            label.text = content;
            // Width is read before lineWidth is applied, and height is read after it.
            var lineWidth = (label as UIWidget).relativeSize.x;
            label.color = color;
            label.lineWidth = maxLineWidth;
            return new Vector2(lineWidth, (label as UIWidget).relativeSize.y) * fontSize;
        }

        public void VerticalSpace(float space)
        {
            curWritePositon += space;
        }

        public void Clear()
        {
            for (int i = 0; i < transform.childCount; ++i)
            {
                // Unity's Destroy is deferred to the end of the frame, so childCount does not
                // shrink during this loop.
                Destroy(transform.GetChild(i).gameObject);
            }
            curWritePositon = 0f;
        }

        private UILabel CreateNewLabel()
        {
            if (labelPrefab == null)
                return null;

            var newLineObject = NGUITools.AddChild(gameObject, labelPrefab);
            if (newLineObject == null)
                return null;

            newLineObject.transform.localPosition += Vector3.down * curWritePositon;
            return newLineObject.GetComponent<UILabel>();
        }
    }
}
