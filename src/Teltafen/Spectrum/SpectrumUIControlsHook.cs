/*
 * Scene component holding the board panel's widgets for SpectrumUIControls, plus Resize, which
 * scales the tile and bulb grids by a factor.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUIControlsHook : MonoBehaviour
    {
        public UILabel LabelBulbs;

        public GameObject TopControlsObject;
        public GameObject BottomControlsObject;
        public UIButton BtnNext;
        public LeanTweener TweenNext;
        public UIGrid GridTiles;
        public UITable TableContent;
        public UISprite SpriteOverlay;

        public UIGrid GridBulbs;
        public UIToggle ToggleRed;
        public UIToggle ToggleGreen;
        public UIToggle ToggleBlue;

        public UILabel LabelTop;
        public LeanTweener TweenTop;
        public UILabel LabelBottom;
        public LeanTweener TweenBottom;

        public GameObject[] TipGroups;

        /// <summary>
        /// The original cell sizes are captured on the first Resize; zero means not yet captured. x
        /// holds the height and y holds the width.
        /// </summary>
        private Vector2 tileSize = Vector2.zero;
        private Vector2 bulbSize = Vector2.zero;

        /// <summary>
        /// Each factor is applied to the captured original sizes, so calls do not compound. For
        /// example, a 60-unit cell becomes 48 at 0.8 and returns to 60 at 1.0.
        /// </summary>
        public void Resize(float factor)
        {
            if (tileSize == Vector2.zero)
            {
                tileSize.x = GridTiles.cellHeight;
                tileSize.y = GridTiles.cellWidth;
            }

            GridTiles.cellHeight = Mathf.RoundToInt(factor * tileSize.x);
            GridTiles.cellWidth = Mathf.RoundToInt(factor * tileSize.y);
            GridTiles.Reposition();

            // The bulb grid's widget helper is scaled only when that component is present.
            var teltafenWidgetHelper = GridBulbs.GetComponent<TeltafenWidgetHelper>();
            if (teltafenWidgetHelper != null)
            {
                teltafenWidgetHelper.Resize(factor);
            }

            if (bulbSize == Vector2.zero)
            {
                bulbSize.x = GridBulbs.cellHeight;
                bulbSize.y = GridBulbs.cellWidth;
            }

            GridBulbs.cellHeight = Mathf.RoundToInt(factor * bulbSize.x);
            GridBulbs.cellWidth = Mathf.RoundToInt(factor * bulbSize.y);
            GridBulbs.Reposition();
        }
    }
}
