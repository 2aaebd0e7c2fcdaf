/*
 * Wraps one UISprite. SetSprite sets the sprite name and enables it, while SetNull clears the name
 * and disables it. If the constructor received a null sprite, both calls do nothing.
 */
namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One equipment slot icon: shows a sprite by name or nothing.
    /// </summary>
    public class ItemIcon
    {
        private UISprite mSprite;

        public ItemIcon(UISprite sprite)
        {
            mSprite = sprite;
        }

        public void SetSprite(string spriteName)
        {
            if (mSprite == null)
            {
                return;
            }
            mSprite.spriteName = spriteName;
            mSprite.enabled = true;
        }

        public void SetNull()
        {
            if (mSprite == null)
            {
                return;
            }
            mSprite.spriteName = string.Empty;
            // The sprite is disabled as well as cleared, so the empty slot is not drawn.
            mSprite.enabled = false;
        }
    }
}
