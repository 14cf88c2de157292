/*
 * Minimal binding context with only the current-panel number, used to switch panels without the
 * full controller. Each GoTo sets one panel value directly, with no back history or panel setup.
 */
namespace Teltafen.Spectrum
{
    public class SpectrumUIDummyContext : EZData.Context
    {
        /// <summary>
        /// The int backing CurrentPanel, which the views observe through CurrentPanelProperty.
        /// </summary>
        private readonly EZData.Property<int> _privateCurrentPanelProperty = new EZData.Property<int>();

        public EZData.Property<int> CurrentPanelProperty { get { return _privateCurrentPanelProperty; } }
        public int CurrentPanel { get { return CurrentPanelProperty.GetValue(); } set { CurrentPanelProperty.SetValue(value); } }

        /// <summary>
        /// Panel numbers are the UIPanels values, which the views bind to.
        /// </summary>
        public void GoToMenu()
        {
            CurrentPanel = (int)UIPanels.Menu;
        }
        public void GoToPacks()
        {
            CurrentPanel = (int)UIPanels.Packs;
        }
        public void GoToLevels()
        {
            CurrentPanel = (int)UIPanels.Levels;
        }
        public void GoToGame()
        {
            CurrentPanel = (int)UIPanels.Game;
        }
        public void GoToResults()
        {
            CurrentPanel = (int)UIPanels.Results;
        }
    }
}
