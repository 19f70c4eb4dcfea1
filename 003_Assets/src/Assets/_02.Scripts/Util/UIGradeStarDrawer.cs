/*
 * Shows the first starCount stars, each set to the lit sprite, and hides the rest; Clear hides
 * every star.
 */
using UnityEngine;

namespace Assets._02.Scripts.Util
{
    // Draws a hero's grade as a row of stars.
    public class UIGradeStarDrawer : MonoBehaviour
    {
        public UISprite[] Stars;

        public void UpdateFrom(int starCount)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                // With five stars and starCount 3, indexes 0 to 2 show and 3 to 4 hide.
                Stars[i].gameObject.SetActive(i < starCount);
                Stars[i].spriteName = ClientConstants.UI_SpriteName_StarOn;
            }
        }

        public void Clear()
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].gameObject.SetActive(false);
            }
        }
    }
}
