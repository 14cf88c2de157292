/*
 * Runs the in-game board view. SetupLevel builds tiles from the level map through the generator,
 * wraps them in a SpectrumGameState and subscribes to each tile's click. It then shrinks the grid
 * when it is too wide and plays the intro tweens and tutorial tips. Tile clicks are passed on
 * through OnTileClicked, with the state's colour refreshed from the three colour toggles.
 * _gameState is shared by nearly every method and is null before the first SetupLevel and after
 * ClearLevel, so ResetLevel, ShowSolution and BringInTiles need a level set up first.
 */
using System;
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUIControls : EZData.Context
    {
        private const int BaseWidth = 414;
        /// <summary>
        /// Minimum seconds between two ResetLevel calls; a reset within 0.5 s of the previous one
        /// is ignored.
        /// </summary>
        private const float ResetInterval = 0.5f;

        /// <summary>
        /// Raised only when at least one handler is attached; the controller subscribes and
        /// re-raises it.
        /// </summary>
        public event Action<SpectrumGameState, Vector2> OnTileClicked;

        private readonly EZData.Property<bool> _privateRedColorProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateGreenColorProperty = new EZData.Property<bool>();
        private readonly EZData.Property<bool> _privateBlueColorProperty = new EZData.Property<bool>();
        /// <summary>
        /// The controller's GoBack reads ShowingHelp to close the help first instead of leaving the
        /// game panel.
        /// </summary>
        private readonly EZData.Property<bool> _privateShowingHelpProperty = new EZData.Property<bool>();

        private IUIHelper _helper;
        private ISpectrumLevelGenerator _generator;
        private SpectrumUIControlsHook _hook;

        private SpectrumGameState _gameState;
        private SpectrumConfettiHook.Factory _confettiFactory;
        /// <summary>
        /// Starts at 0, so a ResetLevel during the first 0.5 s of game time is also ignored.
        /// </summary>
        private float _lastReset;
        /// <summary>
        /// Holds only the most recently created confetti; each ShowSolution replaces the reference.
        /// </summary>
        private SpectrumConfettiHook _confetti;

        public SpectrumUIControls(IUIHelper helper, SpectrumUIControlsHook hook, ISpectrumLevelGenerator generator, SpectrumConfettiHook.Factory confettiFactory)
        {
            _helper = helper;
            _helper.AttachPanel(hook.gameObject);

            _hook = hook.gameObject.GetComponent<SpectrumUIControlsHook>();

            _generator = generator;
            _confettiFactory = confettiFactory;

            // Starts with the bottom bar visible and the Next button hidden.
            ToggleBottomControls(true);
        }

        public EZData.Property<bool> RedColorProperty { get { return _privateRedColorProperty; } }
        public bool RedColor { get { return RedColorProperty.GetValue(); } set { RedColorProperty.SetValue(value); } }
        public EZData.Property<bool> GreenColorProperty { get { return _privateGreenColorProperty; } }
        public bool GreenColor { get { return GreenColorProperty.GetValue(); } set { GreenColorProperty.SetValue(value); } }
        public EZData.Property<bool> BlueColorProperty { get { return _privateBlueColorProperty; } }
        public bool BlueColor { get { return BlueColorProperty.GetValue(); } set { BlueColorProperty.SetValue(value); } }
        public EZData.Property<bool> ShowingHelpProperty { get { return _privateShowingHelpProperty; } }
        public bool ShowingHelp { get { return ShowingHelpProperty.GetValue(); } set { ShowingHelpProperty.SetValue(value); } }

        public void SetupLevel(SpectrumPack pack, SpectrumLevel level)
        {
            // The previous level is cleared first, which destroys its tiles and restores the grid
            // scale to 1, so the width check below measures unscaled cells.
            ClearLevel();

            ToggleBottomControls(true);

            _hook.LabelBulbs.text = "0";

            // Pack ids 0 and 1 hide the green toggle; only later packs offer it.
            var showGreen = (pack.Id > 1);
            _hook.ToggleGreen.gameObject.SetActive(showGreen);

            _hook.GridBulbs.Reposition();

            // The generator receives this controller along with the map.
            var tiles = _generator.Generate(this, level.Map);

            // The initial placement colour comes from the toggles as they currently stand.
            _gameState = new SpectrumGameState(pack, level, tiles, GetColor());

            var height = _gameState.Map.Height;
            var width = _gameState.Map.Width;

            // Tiles are indexed [row, column], with Height rows and Width columns.
            for (var i = 0; i < height; i++)
            {
                for (var j = 0; j < width; j++)
                {
                    var tile = _gameState.Tiles[i, j];
                    tile.OnClick += OnTileClick;
                }
            }

            // One line per map row, so the grid wraps exactly at the map width.
            _hook.GridTiles.maxPerLine = width;
            _hook.GridTiles.Reposition();

            var maxWidth = 372.59998f;
            var tilesWidth = _hook.GridTiles.cellWidth * level.Map.Width;

            // Worked example: cellWidth 60 and width 8 give 480, which exceeds 372.6. The factor
            // 0.776 times 10 gives 7.76, which rounds to 8, so the factor is 0.8. Rounding to a
            // tenth can go up, so the scaled grid of 384 may still be a little wider than the
            // limit.
            if (tilesWidth > maxWidth)
            {
                var factor = maxWidth / tilesWidth;
                factor *= 10;
                var round = Mathf.RoundToInt(factor);
                factor = round / 10.0f;

                for (var i = 0; i < height; i++)
                {
                    for (var j = 0; j < width; j++)
                    {
                        var tile = _gameState.Tiles[i, j];
                        tile.Resize(factor);
                    }
                }

                _hook.Resize(factor);
            }

            _hook.TableContent.Reposition();

            // Snaps every child of the table to whole-unit local positions after the table has
            // been repositioned.
            foreach (var child in _hook.TableContent.transform)
            {
                var transform = (Transform) child;
                var position = transform.localPosition;

                position.x = Mathf.RoundToInt(position.x);
                position.y = Mathf.RoundToInt(position.y);

                transform.localPosition = position;
            }

            BringInTiles();
        }

        /// <summary>
        /// Plays the group 1 tweeners under the board content and the group 0 tweeners under the
        /// top controls, then refreshes the tips. This reads _gameState through ShowTips, so it
        /// needs a level set up.
        /// </summary>
        public void BringInTiles()
        {
            foreach (var tweener in _hook.TableContent.gameObject.GetComponentsInChildren<LeanTweener>())
            {
                if (tweener.group != 1)
                    continue;

                tweener.Play();
            }

            foreach (var tweener in _hook.TopControlsObject.GetComponentsInChildren<LeanTweener>())
            {
                if (tweener.group != 0)
                    continue;

                tweener.Play();
            }

            ShowTips();
        }

        public void ShowHelp()
        {
            ShowingHelp = true;
        }

        public void HideHelp()
        {
            ShowingHelp = false;
        }

        /// <summary>
        /// Selects red alone, which GetColor then reports as the placement colour.
        /// </summary>
        public void ResetColors()
        {
            RedColor = true;
            GreenColor = BlueColor = false;
        }

        /// <summary>
        /// Restores the current board in place: colour selection, bulb counter, every tile and the
        /// intro tweens. The tiles are not regenerated.
        /// </summary>
        public void ResetLevel()
        {
            if(Time.time < _lastReset + ResetInterval) {
                return;
            }
            _lastReset = Time.time;

            ResetColors();
            ToggleBottomControls(true);
            _hook.LabelBulbs.text = "0";

            var height = _gameState.Map.Height;
            var width = _gameState.Map.Width;

            for (var i = 0; i < height; i++)
            {
                for (var j = 0; j < width; j++)
                {
                    var tile = _gameState.Tiles[i, j];
                    tile.Reset();
                }
            }

            BringInTiles();
        }

        /// <summary>
        /// Does nothing when no level is loaded. Otherwise it destroys the state's tiles, resets
        /// the grid scale to 1 and reselects red.
        /// </summary>
        public void ClearLevel()
        {
            if (_gameState == null)
            {
                return;
            }

            _gameState.Destroy();
            _gameState = null;

            _hook.Resize(1.0f);
            ResetColors();
        }

        /// <summary>
        /// Stops tile input, swaps the bottom bar for the animated Next button and spawns confetti
        /// 500 units above the hook's centre.
        /// </summary>
        public void ShowSolution(SpectrumGameResult result)
        {
            DisableTiles();
            ToggleBottomControls(false);

            _confetti = _confettiFactory.Create();
            _confetti.transform.parent = _hook.transform;
            _confetti.transform.localPosition = new Vector3(0, 500, 0);
        }

        public void ResetSolution()
        {
            // _confetti is not nulled here, so later calls clear the same instance again.
            if (_confetti != null)
            {
                _confetti.Clear();
            }
        }

        /// <summary>
        /// show=true shows the bottom bar, stops the Next tween and hides the Next button;
        /// show=false does the reverse.
        /// </summary>
        private void ToggleBottomControls(bool show)
        {
            _hook.BottomControlsObject.SetActive(show);

            if (show)
            {
                _hook.TweenNext.Stop();
            }
            else
            {
                _hook.TweenNext.Play();
            }
            _hook.BtnNext.gameObject.SetActive(!show);
        }

        /// <summary>
        /// Counts the tiles in the given state that hold any light colour and shows that number;
        /// for example, three placed bulbs display "3".
        /// </summary>
        public void UpdateBulbsPlaced(SpectrumGameState state)
        {
            var placed = 0;

            var height = state.Map.Height;
            var width = state.Map.Width;

            for (var i = 0; i < height; i++)
            {
                for (var j = 0; j < width; j++)
                {
                    if (state.Tiles[i, j].LightColor != SpectrumColor.None)
                    {
                        placed++;
                    }
                }
            }

            _hook.LabelBulbs.text = placed.ToString();
        }

        /// <summary>
        /// Used when returning from the results panel: replays the Next button tween and the board
        /// intro without re-enabling the tiles.
        /// </summary>
        public void ReviewSolution()
        {
            var tweenNext = _hook.BtnNext.gameObject.GetComponent<LeanTweener>();
            tweenNext.Play();
            BringInTiles();
        }

        private void DisableTiles()
        {
            var height = _gameState.Map.Height;
            var width = _gameState.Map.Width;

            for (var i = 0; i < height; i++)
            {
                for (var j = 0; j < width; j++)
                {
                    var tile = _gameState.Tiles[i, j];
                    tile.Disable();
                }
            }
        }

        public void AttachTile(GameObject tile)
        {
            _helper.AttachChild(_hook.GridTiles.gameObject, tile);
        }

        private void OnTileClick(Vector2 position)
        {
            // The colour is refreshed just before raising, so the handler sees the toggle
            // selection at the moment of the click.
            if (OnTileClicked != null)
            {
                _gameState.Colour = GetColor();
                OnTileClicked(_gameState, position);
            }
        }

        /// <summary>
        /// Tutorial text exists only for pack 0 maps 0 to 4 and for pack 2 map 0. Every other level
        /// resets both tip tweens to their start state instead of playing them.
        /// </summary>
        private void ShowTips()
        {
            var hasTips = false;

            if (_gameState.Pack.Id == 0 && _gameState.Map.Id < 5)
            {
                hasTips = true;

                switch (_gameState.Map.Id)
                {
                    case 0:
                        _hook.LabelTop.text = "Light the red circle by placing a red light bulb on an empty tile";
                        _hook.LabelBottom.text = string.Empty;
                        break;

                    case 1:
                        _hook.LabelTop.text = "Light from a light bulb can also travel horizontally";
                        _hook.LabelBottom.text = string.Empty;
                        break;

                    case 2:
                        _hook.LabelTop.text = "Multiple circles can be lit by a single light bulb";
                        _hook.LabelBottom.text = string.Empty;
                        break;

                    case 3:
                        _hook.LabelTop.text = "Light up every single available tile to complete the level";
                        _hook.LabelBottom.text = "A little checkmark appears in the corner of a tile if it's correctly lit";
                        break;

                    case 4:
                        _hook.LabelTop.text = "Light both circles by using light bulbs of the correct colour";
                        _hook.LabelBottom.text = "Tap again on a placed light bulb to remove it";
                        break;
                }
            }
            else if (_gameState.Pack.Id == 2 && _gameState.Map.Id == 0)
            {
                hasTips = true;

                _hook.LabelTop.text = "Mirrors change the direction of light beams";
                _hook.LabelBottom.text = string.Empty;
            }

            if (hasTips)
            {
                _hook.TweenTop.Play();
                _hook.TweenBottom.Play();
            }
            else
            {
                _hook.TweenTop.Reset();
                _hook.TweenBottom.Reset();
            }
        }

        private int GetBulbs()
        {
            var count = 0;
            var tiles = _gameState.Tiles;
            var iMax = tiles.GetLength(0);
            var jMax = tiles.GetLength(1);

            for (var i = 0; i < iMax; i++)
            {
                for (var j = 0; j < jMax; j++)
                {
                    var tile = tiles[i, j];

                    if (tile.LightColor != SpectrumColor.None)
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        private void ActivateTips(int group)
        {
            var tipGroups = _hook.TipGroups;

            for (var i = 0; i < tipGroups.Length; i++)
            {
                var tipGroup = tipGroups[i];
                var isCurrent = i == group;
                var tweeners = tipGroup.GetComponentsInChildren<LeanTweener>();

                if (isCurrent)
                {
                    foreach (var tweener in tweeners)
                    {
                        tweener.Play();
                    }
                }
                else
                {
                    foreach (var tweener in tweeners)
                    {
                        tweener.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Red wins over green and green wins over blue; with no toggle on, the result is None. For
        /// example, Red and Blue both true gives Red.
        /// </summary>
        private SpectrumColor GetColor()
        {
            var result = SpectrumColor.None;

            if (RedColor)
            {
                result = SpectrumColor.Red;
            }
            else if (GreenColor)
            {
                result = SpectrumColor.Green;
            }
            else if (BlueColor)
            {
                result = SpectrumColor.Blue;
            }

            return result;
        }
    }
}
