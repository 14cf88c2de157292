/*
 * Abstract base for the cloud progress panel. Download, Upload and Merge store the chosen action
 * and its prompt and move the bound status to Confirm. Cancel and Reset return the status to
 * Ready, and a subclass's Confirm carries out currentAction. Subclasses set IsProcessing, and the
 * controller's ExitFiles will not leave the panel while it is true; the controller also subscribes
 * to OnProgressUpdated to refresh pack progress.
 */
using System;

namespace Teltafen.Spectrum
{
    public abstract class SpectrumUIFiles
    {
        /// <summary>
        /// Views bind to these values through the int CurrentActionStatus.
        /// </summary>
        public enum ActionStatus
        {
            Ready = 0,
            Confirm,
            Processing,
            Result
        }

        public enum ServiceAction
        {
            None = 0,
            Download,
            Upload,
            Merge
        }

        /// <summary>
        /// Seconds available to subclasses as a progress timeout.
        /// </summary>
        protected const float ProgressTimeoutTime = 30.0f;

        public Action OnProgressUpdated;
        private readonly EZData.Property<string> _privateCurrentConfirmMessageProperty = new EZData.Property<string>();
        private readonly EZData.Property<int> _privateCurrentActionStatusProperty = new EZData.Property<int>();

        /// <summary>
        /// The action that Confirm should perform; it is set by each dialog request.
        /// </summary>
        protected ServiceAction currentAction;

        protected SpectrumUIFilesHook _hook;
        protected SpectrumSocialViewModel _viewmodel;

        public EZData.Property<string> CurrentConfirmMessageProperty { get { return _privateCurrentConfirmMessageProperty; } }
        public string CurrentConfirmMessage { get { return CurrentConfirmMessageProperty.GetValue(); } set { CurrentConfirmMessageProperty.SetValue(value); } }
        public EZData.Property<int> CurrentActionStatusProperty { get { return _privateCurrentActionStatusProperty; } }
        public int CurrentActionStatus { get { return CurrentActionStatusProperty.GetValue(); } set { CurrentActionStatusProperty.SetValue(value); } }

        public bool IsProcessing { get; protected set; }

        public SpectrumUIFiles(IUIHelper helper, SpectrumUIFilesHook hook, SpectrumSocialViewModel viewmodel)
        {
            helper.AttachPanel(hook.gameObject);

            _hook = hook;
            _viewmodel = viewmodel;

            // Hides the parent object of the Game Center button at construction.
            _hook.BtnGameCenter.transform.parent.gameObject.SetActive(false);
        }

        public void Download()
        {
            var msg = "Are you sure you want to download your progress from the cloud?";
            ShowDialog(ServiceAction.Download, msg);
        }

        public void Upload()
        {
            var msg = "Are you sure you want to upload your current progress to the cloud?";
            ShowDialog(ServiceAction.Upload, msg);
        }

        public void Merge()
        {
            var msg = "Are you sure you want to merge your current progress with your cloud progress?";
            ShowDialog(ServiceAction.Merge, msg);
        }

        /// <summary>
        /// The action and message are set before the status changes, so anything reacting to the
        /// Confirm status already finds them filled in.
        /// </summary>
        private void ShowDialog(ServiceAction action, string msg)
        {
            currentAction = action;
            CurrentConfirmMessage = msg;
            CurrentActionStatus = (int) ActionStatus.Confirm;
        }

        public void Cancel()
        {
            CurrentActionStatus = (int) ActionStatus.Ready;
        }

        /// <summary>
        /// Virtual so that subclasses can clear more state while still returning to Ready.
        /// </summary>
        public virtual void Reset()
        {
            CurrentActionStatus = (int) ActionStatus.Ready;
        }

        /// <summary>
        /// Carries out currentAction after the user accepts the dialog.
        /// </summary>
        public abstract void Confirm();
    }
}
