using Inventor;

namespace ralneDex
{
    public partial class FX64_InventorObjectSelection
    {
        /// <summary>
        /// Lets the user pick one entity of the filter in the CAD window: an interaction with the
        /// prompt in the status bar, the pre-select and select handlers hooked; returns when the
        /// pick is made or the interaction ends (SelectedObject stays null then).
        /// </summary>
        private void startSelection()
        {
            SelectedObject = null;
            myInteractionEvents = invApp.CommandManager.CreateInteractionEvents();
            myInteractionEvents.InteractionDisabled = false;
            if (!string.IsNullOrEmpty(Prompt)) myInteractionEvents.StatusBarText = Prompt;
            mySelectionEvent = myInteractionEvents.SelectEvents;
            mySelectionEvent.AddSelectionFilter(InventorObjectFilter);
            mySelectionEvent.SingleSelectEnabled = true;
            mySelectionEvent.OnPreSelect += mySelectionEvent_OnPreSelect;
            mySelectionEvent.OnSelect += mySelectionEvent_OnSelect;
            myInteractionEvents.OnTerminate += myInteractionEvents_OnTerminate;
            try
            {
                StartInteraction();
            }
            finally
            {
                mySelectionEvent.OnPreSelect -= mySelectionEvent_OnPreSelect;
                mySelectionEvent.OnSelect -= mySelectionEvent_OnSelect;
                myInteractionEvents.OnTerminate -= myInteractionEvents_OnTerminate;
            }
        }
    }
}
