namespace Teltafen.Spectrum
{
    public class SpectrumUIDummyContext : EZData.Context
    {
        private readonly EZData.Property<int> _privateCurrentPanelProperty = new EZData.Property<int>();

        public EZData.Property<int> CurrentPanelProperty { get { return _privateCurrentPanelProperty; } }
        public int CurrentPanel { get { return CurrentPanelProperty.GetValue(); } set { CurrentPanelProperty.SetValue(value); } }

        /// <summary>
        /// Raw panel numbers are assigned here and must stay in line with the values the views bind
        /// to.
        /// </summary>
        public void GoToMenu()
        {
            CurrentPanel = 1;
        }
        public void GoToPacks()
        {
            CurrentPanel = 2;
        }
        public void GoToLevels()
        {
            CurrentPanel = 3;
        }
        public void GoToGame()
        {
            CurrentPanel = 4;
        }
        public void GoToResults()
        {
            CurrentPanel = 5;
        }
    }
}
