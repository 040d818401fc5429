/*
 * Controls a ray path animation for the active Inventor assembly from a borderless toolbar that a
 * timer keeps docked to the bottom centre of the active view. PlayAnimation either resumes a live
 * animation thread by clearing the shared simulation's pause flag, or rebuilds: it aborts the old
 * thread, computes ray paths if the assembly has none, prepares the simulation and starts
 * ShowAnimation on a new STA thread. Pause and stop are signalled to that thread only through the
 * bPauseAnimation and bStopAnimation flags on the shared simulation object. Abort waits for the
 * thread to end, removes the event subscriptions made by PlayAnimation and deletes the client
 * graphics named "TORDARIX_LambdaSpectAnimation". The bInit flag marks programmatic control
 * updates so that change handlers do not save settings or start and pause playback in response.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Inventor;
using System.Diagnostics;
using System.Windows.Forms;
using ralneDex.Controls;
using Path = System.IO.Path;
using Point = System.Drawing.Point;

namespace ralneDex.Controls
{
    public partial class frmAnimation : TORDARIX_Controls.TORDARIX_WindowsForm
    {
        // Animation delegates
        public delegate void AnimationSettingsChangedEventHandler(bool changed);

        /// <summary>
        /// Raised by the bAnimationInvalidated setter with the new value; while an animation thread
        /// exists the form subscribes its own handler, so setting the flag to true pauses playback.
        /// </summary>
        public event AnimationSettingsChangedEventHandler AnimationSettingsChanged;

        /// <summary>
        /// Only the value "Deutsch" changes any text; every other language keeps the designer's
        /// English texts.
        /// </summary>
        internal void initLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {

                lblNumberOfFrames.Text = "Einzelbilder";

                grpGeneral.CaptionText = "Allgemein";

            }

        }

        // Private fields to track playback state and settings
        private bool bPlaying = false;

        // Flag to prevent spin up of simulation or animation chain on automatic update
        private bool bInit = false;

        // Thread running the animation
        private Thread currentAnimation = null;
        /// <summary>
        /// Set by the refresh button; PlayAnimation reads it to force both a rebuild and a new
        /// simulation, then clears it.
        /// </summary>
        private bool bRefresh;
        /// <summary>
        /// Starts as true so the first PlayAnimation always takes the rebuild path; the field
        /// initializer does not raise AnimationSettingsChanged.
        /// </summary>
        private bool _bAnimationInvalidated = true;
        private bool bFlipped = false;
        /// <summary>
        /// Increment slider value remembered when a drag on sliGoTo starts and restored when it
        /// ends.
        /// </summary>
        private int currentIncrement = 0;
        /// <summary>
        /// True while the user holds the mouse on sliGoTo; it stops sliIncrement_ValueChanged from
        /// playing or pausing and lets sliGoTo_ValueChanged through even though bInit is set.
        /// </summary>
        bool bMousedown;
        /// <summary>
        /// Play state captured on mouse down, so mouse up can pause again if the animation was not
        /// playing before the drag.
        /// </summary>
        bool bPlayStateAtMouseDown;
        /// <summary>
        /// Set by the active document change event and cleared by PlayAnimation once ray paths
        /// exist; while set, GetAnimationUpToDate reports false.
        /// </summary>
        private bool bDocumentChanged;

        // Constructor initializes components and settings
        public frmAnimation()
        {
            // Controls must exist before the calls below, which set their texts, values and the
            // form location.
            InitializeComponent();
            Opacity = 0;
            initLanguage();
            // Loads position, height (through BFlipped) and frame count; LoadSettings raises bInit
            // so that filling txtSteps does not save the settings straight back.
            LoadSettings();

            try
            {
                // If this subscription fails the error is only logged, and bDocumentChanged then
                // never becomes true.
                TORDARIX_Utility.LambdaSpectApplication.InventorActiveDocumentChangedEvent += LambdaSpectApplication_InventorActiveDocumentChangedEvent;
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException( ex,".ctor", "frmAnimation.cs", 57);
                TORDARIX_Utility.Log("Exception in TORDARIX_Animation");
            }


        }
        private void LambdaSpectApplication_InventorActiveDocumentChangedEvent(Inventor.Document ActiveDocument)
        {


            // Only marks the change; the rebuild happens the next time PlayAnimation runs.
            bDocumentChanged = true;

        }
        
        // Load frame count settings from app settings
        public void LoadSettings()
        {
            // Keeps txtSteps_TextChanged from invalidating the animation and saving while the
            // stored value is written into txtSteps.
            bInit = true;
            AppSettings _TORDARIX_Settings = new AppSettings();
			this.Location =  AppSettings.ValidateLocation(_TORDARIX_Settings.Settings.frmAnimationDlg_Position);
            // Assigning through the property also resizes the form to the flipped or unflipped
            // height.
            BFlipped = _TORDARIX_Settings.Settings.frmAnimationFlipped;
            // Animation settings are stored per document, so they are reloaded for whatever
            // document is active when this runs.
            TORDARIX_Utility.LambdaSpectApplication.AnimationSettings = TORDARIX_Utility.LambdaSpectApplication.LoadAnimationSettingsFromFile(TORDARIX_Utility.InvApp.ActiveDocument);
            txtSteps.Value = TORDARIX_Utility.LambdaSpectApplication.AnimationSettings.FrameCount;
            bInit = false;
        }

        // Save current frame count to app settings
        public void SaveSettings()
        {
            // The cast truncates the double; txtSteps is configured as an integer box with a
            // minimum of 50.
            TORDARIX_Utility.LambdaSpectApplication.AnimationSettings.FrameCount = (int)txtSteps.Value;
            // Frame count goes to the document's animation settings file, while position and flip
            // state go to the application settings.
            TORDARIX_Utility.LambdaSpectApplication.SaveAnimationSettingsToFile(TORDARIX_Utility.InvApp.ActiveDocument, TORDARIX_Utility.LambdaSpectApplication.AnimationSettings);
            AppSettings _TORDARIX_Settings = new AppSettings();
            _TORDARIX_Settings.Settings.frmAnimationDlg_Position = this.Location;
            _TORDARIX_Settings.Settings.frmAnimationFlipped = this.BFlipped;
            _TORDARIX_Settings.Save();
        }

        // Handle frame count text change
        private void txtSteps_TextChanged(object sender, EventArgs e)
        {
            // Invalid text neither saves nor invalidates; validity is checked before bInit, so a
            // load writing a valid value still returns here without saving.
            if (txtSteps.ValidNumber)
            {
                if (bInit) return;
                // Raising invalidation pauses a running animation through AnimationSettingsChanged
                // and makes the next PlayAnimation rebuild with the new step count.
                bAnimationInvalidated = true;
                SaveSettings();
            }
        }

        // Handle impulse step count change
        private void txtImpulseSteps_TextChanged(object sender, EventArgs e)
        {
            if (bInit) return;
            bAnimationInvalidated = true;
            SaveSettings();
        }

        // Handle animation rewind option change
        private void chkRewind_CheckedChanged(object sender, EventArgs e)
        {
            if (bInit) return;
          
            
        }

        // Handle Stop Camera click
        private void lblStopCamera_Click(object sender, EventArgs e)
        {
            // Buttons are shown or hidden by moving them: the visible one is placed in the
            // toolbar, the hidden one is parked at (-1000, -1000).
            lblSave.Location = new Point((FX64_Controls.FX64_Fonts.Fit(this,685)), 0);
            lblStopCamera.Location = new Point(-1000, -1000);

            // Recording ends before pausing, so no further frames are saved while the viewer
            // opens.
            TORDARIX_Utility.LambdaSpectApplication.Simulation.SaveFrames = false;

            PauseAnimation();
            

            var psi = new ProcessStartInfo();
            // The viewer executable is looked up in the folder of the executing assembly; the
            // animation folder is quoted so paths with spaces arrive as one argument.
            psi.FileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ImageViewer.exe";
            psi.Arguments = "\"" + TORDARIX_Utility.LambdaSpectApplication.Simulation.CurrentAnimation.sAnimationFolder + "\"";
            Process.Start(psi);

        }

        // Handle Save/Record click
        private void lblSave_Click(object sender, EventArgs e)
        {

            // Trial licences get an information message and return before any playback or
            // recording state changes.
            if (TORDARIX_Utility.bTrialLicence)
            {

                string sMessage = "";

                if (TORDARIX_Utility.Language == "Deutsch")
                {

                    sMessage = "Das Aufzeichnen der Animation steht nur in der Vollversion von LambdaSpect zur Verfügung.";

                }
                else
                {
                    sMessage = Lang.Tr("Animations can only be recorded in the full version of LambdaSpect.");
                }

                 MessageBox.Show( sMessage, "TORDARIX LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return;

            }

            try
            {
                // Automatically start animation if not already playing
                if (currentAnimation == null || !currentAnimation.IsAlive || currentAnimation.ThreadState == System.Threading.ThreadState.Suspended)
                {
                    PlayAnimation();  // This will start the animation
                }

                lblStopCamera.Location = new Point(FX64_Controls.FX64_Fonts.Fit(this,685), 0);
                lblSave.Location = new Point(-1000, -1000);

                // A new animation object is created for each recording before SaveFrames is
                // switched on, so frames go to the new object.
                TORDARIX_Utility.LambdaSpectApplication.Simulation.CurrentAnimation = new Classes.FX64_AnimationClass();

                TORDARIX_Utility.LambdaSpectApplication.Simulation.SaveFrames = true;

            }
            catch (Exception ex)
            {
                // On failure the record button is restored and the stop camera button hidden
                // again.
                lblSave.Location = new Point((FX64_Controls.FX64_Fonts.Fit(this,685)), 0);
                lblStopCamera.Location = new Point(-1000, -1000);
                TORDARIX_Utility.Log(ex.ToString());
            }
          
        }


        // Property wrapper for _bAnimationInvalidated
        public bool bAnimationInvalidated
        {
            // The setter raises AnimationSettingsChanged on every assignment, even when the value
            // does not change; subscriber exceptions are logged and not passed on.
            get { return _bAnimationInvalidated; }
            set { _bAnimationInvalidated = value;
                try
                {
                    AnimationSettingsChanged?.Invoke(value);
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException( ex,"bAnimationInvalidated", "frmAnimation.cs", 190);
                }
            
            }
        }

        private void lblPlay_Click(object sender, EventArgs e)
        {
            TORDARIX_Utility.Log("lblPlay_Click");
            PlayAnimation();
        }

        // Play animation
        internal void PlayAnimation()
        {
            // Every failure below, including one from Abort or PrepareAnimation, ends with the
            // play button visible again so playback can be retried.
            try
            {
                TORDARIX_Utility.Log("PlayAnimation()");

                // Pause is shown before the work starts; each early return below swaps play back
                // in.
                lblPause.Location = new Point(3, 0);
                lblPlay.Location = new Point(-1000, -1000);
                bPlaying = true;
                // An increment of 0 means paused, so playback starts with an increment of at least
                // 1.
                if (sliIncrement.Value == 0) sliIncrement.Value = 1;
                TORDARIX_Utility.Log("sliIncrement.Value: " + sliIncrement.Value.ToString());
                // Rebuild when GetAnimationUpToDate fails or a refresh was requested; otherwise
                // only the existing thread is resumed.
                if (!GetAnimationUpToDate() || bRefresh)
                {
                    TORDARIX_Utility.Log("!GetAnimationUpToDate()");
                    //Abort any running thread
                    Abort();

                    // bInit keeps this reset of the slider from re-entering PlayAnimation through
                    // sliIncrement_ValueChanged.
                    bInit = true;
                    sliIncrement.Value = 1;
                    bInit = false;

                    // asm is null when the active document is not an assembly; HasRayPaths then
                    // returns false, so a new simulation is requested.
                    AssemblyDocument asm = TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument;
                    // For example, with ray paths already stored and no refresh, the existing
                    // simulation is reused and only the animation is prepared again.
                    bool newSimulationRequired = !HasRayPaths(asm) || bRefresh;
                    // The refresh request is used up here, so the next Play on an unchanged
                    // document resumes instead of recomputing.
                    bRefresh = false;

                    TORDARIX_Utility.Log("AssemblyDirty: " + TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty.ToString());
                    TORDARIX_Utility.Log(" --> newSimulationRequired: " + newSimulationRequired.ToString());

                    if (newSimulationRequired)
                    {
                        TORDARIX_Utility.Log("PrepareAnimation - ray paths");
                        // No existing ray paths for this document: compute them now.
                        if (!ComputeRayPaths(asm)) { 
                            lblPlay.Location = new Point(3, 0);
                            lblPause.Location = new Point(-1000, -1000);
                            return; }
                    }

                    // The document change is treated as handled once ray paths for the current
                    // document exist or were just computed.
                    bDocumentChanged = false;

                    // Checked again after ComputeRayPaths, since computing can still leave no
                    // simulation or no ray path data.
                    if (TORDARIX_Utility.LambdaSpectApplication.Simulation == null || !HasRayPaths(asm))
                    {
                        lblPlay.Location = new Point(3, 0);
                        lblPause.Location = new Point(-1000, -1000);
                        return;
                    }

                    // The browser dialog may be absent; its status text is only updated when it
                    // exists.
                    var browserDlg = TORDARIX_Utility.LambdaSpectApplication.BrowserDialog;
                    if (browserDlg != null)
                    {
                        browserDlg.prgSimulation.Visible = false;
                        browserDlg.lblStatus.Text = (TORDARIX_Utility.Language == "Deutsch") ? $"Animation wird vorbereitet..." : Lang.Tr($"Creating animation...");
                        browserDlg.lblStatus.Visible = true;
                    }

                    // The lambda captures this local, so the thread keeps working on this
                    // simulation object even if the application's Simulation property is replaced.
                    var simRef = TORDARIX_Utility.LambdaSpectApplication.Simulation;
                    // Abort leaves bStopAnimation set to true, so both flags are reset before the
                    // new thread starts.
                    simRef.bStopAnimation = false;
                    simRef.bPauseAnimation = false;

                    bool animationReady = false;
                    try
                    {
                        // An exception during preparation is logged and treated like a false
                        // result.
                        animationReady = simRef.PrepareAnimation(asm);
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.Log("Exception in PrepareAnimation: " + ex.ToString());
                    }

                    // Clears the status shown while the animation was being prepared.
                    Classes.FX64_SimulationStatus.Show("");
                    if (!animationReady)
                    {
                        lblPlay.Location = new Point(3, 0);
                        lblPause.Location = new Point(-1000, -1000);
                        Tell(TORDARIX_Utility.T("Die Animation konnte nicht erstellt werden. Näheres steht im Protokoll.", Lang.Tr("The animation could not be created. See the log for details.")));
                        return;
                    }
                    // Client graphics are set up on this thread before the animation thread is
                    // started.
                    simRef.InitializeAnimationClientGraphics();
                    // This raises AnimationSettingsChanged(false) before this form's handler is
                    // subscribed below; that handler ignores false in any case.
                    bAnimationInvalidated = false;
                    TORDARIX_Utility.Log("currentAnimation = new Thread(...)");
                    // SetApartmentState must be called before Start, which is why the thread is
                    // created, configured and started in separate steps.
                    currentAnimation = new Thread(() => simRef.ShowAnimation());
                    currentAnimation.SetApartmentState(ApartmentState.STA);
                    // These three subscriptions are removed again by Abort when it drops the
                    // thread reference.
                    simRef.LightSimAnimationEndOfLoopEvent += Simulation_LightSimAnimationEndOfLoopEvent;
                    AnimationSettingsChanged += frmAnimation_AnimationSettingsChanged;
                    TORDARIX_Utility.LambdaSpectApplication.AssemblyDirtyChanged += LambdaSpectApplication_AssemblyDirtyChanged;
                    TORDARIX_Utility.Log("ActiveView.Update()");
                    TORDARIX_Utility.InvApp.ActiveView.Update();
                    TORDARIX_Utility.Log("AssemblyDirty = false;");
                    // Cleared after the dirty handler is subscribed; only a later change back to
                    // dirty pauses playback.
                    TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty = false;
                    TORDARIX_Utility.Log("currentAnimation.Start()");
                    currentAnimation.Start();
                    bInit = true;
                    // The step slider covers 0 to overallStepsCount-1, for example 0 to 499 for
                    // 500 steps; bInit keeps the change from writing txtCurrentStep.
                    sliGoTo.Maximum = simRef.overallStepsCount-1;
                    bInit = false;
                }
                else
                {
                    // This branch is only reached when GetAnimationUpToDate passed, which already
                    // requires a live thread.
                    if (currentAnimation != null && currentAnimation.IsAlive)
                    {
                        // Just unpause the existing animation
                        TORDARIX_Utility.Log("Resuming animation (bPauseAnimation = false)");
                        if (TORDARIX_Utility.LambdaSpectApplication?.Simulation != null)
                        {
                            TORDARIX_Utility.LambdaSpectApplication.Simulation.bPauseAnimation = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Restore the play button so the animation can always be restarted.
                TORDARIX_Utility.Log("Exception in PlayAnimation: " + ex.ToString());
                lblPlay.Location = new Point(3, 0);
                lblPause.Location = new Point(-1000, -1000);
                Tell(TORDARIX_Utility.T("Die Animation konnte nicht gestartet werden. Näheres steht im Protokoll.", Lang.Tr("The animation could not be started. See the log for details.")));
            }
        }

        /// <summary>
        /// Only a change to dirty pauses; becoming clean is ignored.
        /// </summary>
        private void LambdaSpectApplication_AssemblyDirtyChanged(bool nowDirty)
        {
            TORDARIX_Utility.Log("LambdaSpectApplication_AssemblyDirtyChanged");
            if (nowDirty == true)
            {
                //Document changed --> This is definetely an invalidation event
                PauseAnimation();
                return;
            }
        }
       
        /// <summary>
        /// Only an invalidation (true) pauses; the false raised after a rebuild is ignored.
        /// </summary>
        private void frmAnimation_AnimationSettingsChanged(bool changed)
        {
            TORDARIX_Utility.Log("frmAnimation_AnimationSettingsChanged");
            if (changed == true)
            {
                //Settings changed --> This is definetely an invalidation event
                PauseAnimation();
                return;
            }
        }

        // Recomputes and caches ray paths for the animation. Returns false (after showing the
        // user a clear message) if no ray paths could be generated, so the caller can abort
        // rather than starting an empty animation.
        private bool ComputeRayPaths(AssemblyDocument asm)
        {
            // Refuse while a background simulation is already running
            if (Classes.FX64_BackgroundSimulation.IsRunning)
            {
                Tell(Classes.FX64_BackgroundSimulation.AlreadyRunningMessage);
                return false;
            }
            // When CheckInventorDriveCommand returns true the method gives up without its own
            // message.
            if (TORDARIX_Utility.CheckInventorDriveCommand())
                return false;
            string newMessage = TORDARIX_Utility.T("Strahlwege für die Animation werden berechnet ...", Lang.Tr("Calculating the ray paths for the animation ..."));
            // The previous cursor is saved so the finally block restores it and clears both status
            // texts even if StartSimulation throws.
            Cursor cur = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                TORDARIX_Utility.InvApp.StatusBarText = newMessage;
                Classes.FX64_SimulationStatus.Show(newMessage);
                Dialogs.frmBrowserDialog.StartSimulation();
            }
            finally
            {
                Cursor.Current = cur;
                TORDARIX_Utility.InvApp.StatusBarText = "";
                Classes.FX64_SimulationStatus.Show("");
            }
            // Success is judged by the stored ray path data, not by any result of StartSimulation.
            if (HasRayPaths(asm))
                return true;

            // No ray paths could be created. An image-only simulation has nothing to animate,
            // so it is the expected case there; anything else warrants an explanation.
            var sources = TORDARIX_Utility.LambdaSpectApplication.Simulation?.LightSources;
            // No message when the simulation or its light sources are null, the list is empty or
            // every source is an image source; the method returns false in all these cases.
            if (sources != null && sources.Count > 0 && !sources.All(source => source is TORDARIX_LightSourceImage))
                Tell(TORDARIX_Utility.T("Für die Animation sind keine Strahlwege entstanden. Näheres steht im Protokoll.", Lang.Tr("No ray paths for the animation were created. See the log for details.")));
            return false;
        }

        // Informs the user of the outcome of a user-triggered animation step.
        private void Tell(string message)
        {
            // The message box is owned by the Inventor main frame.
            MessageBox.Show(TORDARIX_Utility.InvMainFrame, message, "TORDARIX LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // Check whether the given assembly already has ray path data from a prior simulation
        private static bool HasRayPaths(AssemblyDocument asm)
        {
            // True only for a non-null assembly with an entry in SimulationStepData where at least
            // one set has non-empty RaytracingData; null sets are skipped.
            return asm != null
                && TORDARIX_Utility.LambdaSpectApplication.SimulationStepData.TryGetValue(asm, out var sets)
                && sets.Any(data => data?.RaytracingData != null && data.RaytracingData.Count > 0);
        }

        // Check if existing animation is valid and up-to-date
        private bool GetAnimationUpToDate()
        {
            // Up to date means a live animation thread, a clean assembly and no settings or
            // active document change since the thread was built. Any failing check makes PlayAnimation rebuild.
            TORDARIX_Utility.Log("GetAnimationUpToDate()");

            TORDARIX_Utility.Log("currentAnimation == null ? " + (currentAnimation == null).ToString());
            // Checks run from cheapest to broadest; the first failing one returns false.
            if (currentAnimation == null)
                return false;

            if (!currentAnimation.IsAlive)
                return false;

            TORDARIX_Utility.Log("TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty ? " + TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty.ToString());
            if (TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty)
                return false;

            TORDARIX_Utility.Log("bAnimationInvalidated ? " + bAnimationInvalidated.ToString());
            if (bAnimationInvalidated)
                return false;

            if (bDocumentChanged)
                return false;

            return true;
        }

        private void lblPause_Click(object sender, EventArgs e)
        {
            PauseAnimation();
        }

        // Pause animation
        private void PauseAnimation()
        {
            // bPlaying is cleared every time, but the buttons and the pause flag change only while
            // a live animation thread exists.
            try
            {
                TORDARIX_Utility.Log("PauseAnimation");
                bPlaying = false;

                if (currentAnimation != null)
                {
                    if (currentAnimation.IsAlive)
                    {
                        TORDARIX_Utility.Log("Setting bPauseAnimation = true");
                        lblPlay.Location = new Point(3, 0);
                        // Any far negative position hides the button; -10000 and -1000 both place
                        // it outside the form.
                        lblPause.Location = new Point(-10000, -1000);
                        Invalidate();
                        // Signal the animation thread to pause
                        if (TORDARIX_Utility.LambdaSpectApplication?.Simulation != null)
                        {
                            // The thread is not suspended; it is expected to react to this flag.
                            TORDARIX_Utility.LambdaSpectApplication.Simulation.bPauseAnimation = true;
                        }
                    }



                }

            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception in PauseAnimation: " + ex.ToString());
            }
        }

        private void lblStop_Click(object sender, EventArgs e)
        {
            TORDARIX_Utility.Log("lblStop_Click");
            Abort();
        }

        // Abort the currently running animation thread
        internal void Abort()
        {
            // Abort signals stop, waits for the thread, drops its subscriptions and then removes
            // the animation graphics even when no thread was running.
            try
            {
                TORDARIX_Utility.Log("Abort()");
                try
                {
                    if (TORDARIX_Utility.LambdaSpectApplication?.Simulation != null)
                    {
                        TORDARIX_Utility.LambdaSpectApplication.Simulation.bStopAnimation = true;
                        // Also clear pause flag directly
                        TORDARIX_Utility.LambdaSpectApplication.Simulation.bPauseAnimation = false;
                    }
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException( ex,"Abort", "frmAnimation.cs", 470);
                }
            
                // Messages are pumped while waiting, quickly for the first 200 cycles and then with
                // a short join per cycle until the thread has ended. The reference is dropped below
                // only after that.
                if (currentAnimation != null && currentAnimation.IsAlive)
                {
                    TORDARIX_Utility.Log("Waiting for animation thread to stop");
                    
                    // Give the thread a chance to stop, for a limited number of message loop cycles
                    int maxWaitCycles = 200;
                    int waitCount = 0;
                    while (currentAnimation.IsAlive && waitCount < maxWaitCycles)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        waitCount++;
                    }
                    // This second loop has no cycle limit and only ends when the thread does.
                    while (currentAnimation.IsAlive)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        currentAnimation.Join(1);
                        waitCount++;
                    }
                    
                    TORDARIX_Utility.Log("Animation thread stopped (waited " + waitCount + " cycles)");
                }
                // Subscriptions are removed only when a thread was started, because PlayAnimation
                // adds them only together with a new thread.
                if (currentAnimation != null)
                {
                    try
                    {
                        TORDARIX_Utility.LambdaSpectApplication.Simulation.LightSimAnimationEndOfLoopEvent -= Simulation_LightSimAnimationEndOfLoopEvent;
                        AnimationSettingsChanged -= frmAnimation_AnimationSettingsChanged;
                        TORDARIX_Utility.LambdaSpectApplication.AssemblyDirtyChanged -= LambdaSpectApplication_AssemblyDirtyChanged;
                    }
                    catch (Exception ex)
                    {
                        TORDARIX_Utility.LogException( ex,"Abort", "frmAnimation.cs", 492);
                    }
                    // A null reference makes GetAnimationUpToDate return false, so the next Play
                    // rebuilds.
                    currentAnimation = null;
                    Invalidate();
                }   
                
                // Always delete animation data here
                TORDARIX_Utility.Log("GraphicsDataSetsCollection[TORDARIX_LambdaSpectAnimation].Delete()");
                // The cast fails when the active document is not an assembly; that exception, like
                // a missing entry, is only logged.
                try
                {
                    ((AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument)
                        .GraphicsDataSetsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException( ex,"Abort", "frmAnimation.cs", 505);
                }

                TORDARIX_Utility.Log("ClientGraphicsCollection[TORDARIX_LambdaSpectAnimation].Delete()");
                try
                {
                    ((AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument)
                        .ComponentDefinition.ClientGraphicsCollection[
                            "TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException( ex,"Abort", "frmAnimation.cs", 512);
                }

                // Redraws the view so the removed animation graphics disappear.
                TORDARIX_Utility.InvApp.ActiveView.Update();



            }
            catch (Exception ex)
            {
                TORDARIX_Utility.Log("Exception in Abort: " + ex.ToString());
            }
        }
        private void Simulation_LightSimAnimationEndOfLoopEvent(int resetValue)
        {
            TORDARIX_Utility.Log("Simulation_LightSimAnimationEndOfLoopEvent - resetValue==" + resetValue.ToString());
            // Resets the simulation's step counter to the value passed by the simulation when a
            // loop ends.
            TORDARIX_Utility.LambdaSpectApplication.Simulation.Counter = resetValue;
        }

        // Handle increment field changes
        private void Increment_TextChanged(object sender, EventArgs e)
        {
            // The increment reaches the simulation before it is clamped; for example, typing 80
            // first sets Increment to 80, then the text is rewritten to 50, which re-enters this
            // handler and sets 50.
            if (TORDARIX_Utility.validateNumericInput(txtIncrement, TORDARIX_Utility.ForeColor) == true)
            {
                if (TORDARIX_Utility.LambdaSpectApplication.Simulation != null)
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.Increment = Convert.ToInt32(txtIncrement.Text);

                bInit = true;
                // Keeps the increment within the slider range of -50 to 50.
                if (int.Parse(txtIncrement.Text) < sliIncrement.Minimum) { sliIncrement.Value = sliIncrement.Minimum; txtIncrement.Text = sliIncrement.Value.ToString(); }
                if (int.Parse(txtIncrement.Text) > sliIncrement.Maximum) { sliIncrement.Value = sliIncrement.Maximum; txtIncrement.Text = sliIncrement.Value.ToString(); }
                TORDARIX_Utility.Log("Increment_TextChanged - " + txtIncrement.Text);
                // bInit stops this slider assignment from triggering play or pause in
                // sliIncrement_ValueChanged.
                sliIncrement.Value = int.Parse(txtIncrement.Text);

                bInit = false;
            }
        }


        // Handle increment slider changes
        private void sliIncrement_ValueChanged(object sender, EventArgs e)
        {
            // Programmatic slider changes stop here, which also prevents a loop between the slider
            // and its text box.
            if (bInit) return;
            TORDARIX_Utility.Log("sliIncrement_ValueChanged - " + sliIncrement.Value.ToString());
            // The text change runs Increment_TextChanged, which passes the value to the
            // simulation.
            txtIncrement.Text = sliIncrement.Value.ToString();
            // During a drag on sliGoTo the increment is held at 0 without pausing, so playback
            // state is left to the mouse up handler.
            if (bMousedown) return;

            // An increment of 0 pauses; any other value resumes or rebuilds through PlayAnimation.
            if (sliIncrement.Value == 0)
            {
                PauseAnimation();
            }
            else
            {
                PlayAnimation();
            }
        }

        private void sliGoTo_ValueChanged(object sender, EventArgs e)
        {
            // MouseDown raises bInit, but while dragging the step text must still follow the
            // slider so the counter moves with it.
            if (bInit && !bMousedown) return;
            // Writing the text runs txtCurrentStep_TextChanged, which sets the simulation counter.
            txtCurrentStep.Text = sliGoTo.Value.ToString();

        }

        private void txtCurrentStep_TextChanged(object sender, EventArgs e)
        {
            // The counter is set before clamping; for example 600 with a maximum of 499 first sets
            // 600, then the rewritten text "499" re-enters this handler and sets 499.
            if (TORDARIX_Utility.validateNumericInput(txtCurrentStep, TORDARIX_Utility.ForeColor) == true)
            {
                if (TORDARIX_Utility.LambdaSpectApplication.Simulation != null)
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.Counter = Convert.ToInt32(txtCurrentStep.Text);

                bInit = true;
                if (int.Parse(txtCurrentStep.Text) < sliGoTo.Minimum) { sliGoTo.Value = sliGoTo.Minimum; txtCurrentStep.Text = sliGoTo.Value.ToString(); }
                if (int.Parse(txtCurrentStep.Text) > sliGoTo.Maximum) { sliGoTo.Value = sliGoTo.Maximum; txtCurrentStep.Text = sliGoTo.Value.ToString(); }
                sliGoTo.Value = int.Parse(txtCurrentStep.Text);
                bInit = false;


            };
        }

        private void lblRWD_Click(object sender, EventArgs e)
        {
            // Steps the increment by one, never below the slider minimum.
            if (sliIncrement.Value > sliIncrement.Minimum) sliIncrement.Value -= 1;
        }

        private void lblFFWD_Click(object sender, EventArgs e)
        {
            // Steps the increment by one, never above the slider maximum.
            if (sliIncrement.Value < sliIncrement.Maximum) sliIncrement.Value += 1;
        }

        private void lblStepBack_Click(object sender, EventArgs e)
        {
            // Setting the increment to 0 pauses playback before the single step.
            sliIncrement.Value = 0;
            // At the first step the position wraps to the last one.
            if (sliGoTo.Value > sliGoTo.Minimum)
                sliGoTo.Value--;
            else

            sliGoTo.Value = sliGoTo.Maximum;
        }

        private void lblNextStep_Click(object sender, EventArgs e)
        {
            // Setting the increment to 0 pauses playback; at the last step the position wraps to
            // 0.
            sliIncrement.Value = 0;
            if (sliGoTo.Value < sliGoTo.Maximum)
                sliGoTo.Value++;
            else
                sliGoTo.Value = 0;

        }

        private void chkDeleteScreenshots_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cmdFlip_Click(object sender, EventArgs e)
        {
            // The toggle always resizes the form; it is only persisted outside a settings load.
            BFlipped = !BFlipped;
            if (bInit) return;
            SaveSettings();
        }

        public bool BFlipped
        {
            get { return bFlipped; }
            set
            {
                bFlipped = value;
                // Extra height by DPI: 120 adds 5 pixels, 144 adds 15, every other value adds
                // none.
                float dpix = CreateGraphics().DpiX;
                int DPIOffset = 0;
                if (dpix == 120) DPIOffset = 5;
                else if (dpix == 144)
                    DPIOffset += 15;
                // Flipped height fits 32 + 32 + 12 = 76 units, the unflipped height fits 32.
                if (bFlipped)
                    Height = FX64_Controls.FX64_Fonts.Fit(this, 32 + 32 + 12) + DPIOffset;
                else
                    Height = FX64_Controls.FX64_Fonts.Fit(this, 32) + DPIOffset;
            }
        }
        private void cmdClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void frmAnimation_FormClosing(object sender, FormClosingEventArgs e)
        {
            TORDARIX_Utility.Log("frmAnimation_FormClosing");
            try
            {             
                // Abort already deletes the animation graphics, so the deletions below may find
                // nothing and only log.
                Abort();
            }
            catch (Exception ex)
            {
                TORDARIX_Utility.LogException( ex,"frmAnimation_FormClosing", "frmAnimation.cs", 694);
            }
           
            // Without an active document the graphics cleanup and cache release are skipped.
            if (TORDARIX_Utility.InvApp.ActiveDocument !=null)
            {

                try
                {
                    ((AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument).GraphicsDataSetsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException( ex,"frmAnimation_FormClosing", "frmAnimation.cs", 702);                   
                }
                try
                {
                    ((AssemblyDocument)TORDARIX_Utility.InvApp.ActiveDocument).ComponentDefinition.ClientGraphicsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch (Exception ex)
                {
                    TORDARIX_Utility.LogException( ex,"frmAnimation_FormClosing", "frmAnimation.cs", 708);
                }
                TORDARIX_Utility.InvApp.ActiveView.Update();

                if (TORDARIX_Utility.LambdaSpectApplication.Simulation !=null)
                {
                    // Restores the simulation's normal client graphics before the animation frame
                    // cache is released.
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.ShowClientGraphics();
                    // Free some RAM by deleting all animation image frames at once
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.ClearAnimationCache();

                }


            }






        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Centres the form horizontally on the active view and aligns its bottom edge with the
            // view's bottom edge; the timer runs from creation at the default WinForms interval of
            // 100 ms.
            this.Left = TORDARIX_Utility.InvApp.ActiveView.Left + TORDARIX_Utility.InvApp.ActiveView.Width / 2 - this.Width / 2;
            this.Top = TORDARIX_Utility.InvApp.ActiveView.Top + TORDARIX_Utility.InvApp.ActiveView.Height - this.Height;
        }

        private void txtSteps_Click(object sender, EventArgs e)
        {
            this.txtSteps.SelectAll();
        }

        private void sliGoTo_MouseDown(object sender, MouseEventArgs e)
        {
            // Remembers the increment and play state, starts playback if needed and sets the
            // increment to 0, so the thread runs but stays at the step chosen by dragging.
            bMousedown = true;
            currentIncrement = sliIncrement.Value;
            bPlayStateAtMouseDown = bPlaying;
            if (!bPlaying) PlayAnimation();
            sliIncrement.Value = 0;
            // Set last so the text box update from the increment change above still happens;
            // bMousedown lets sliGoTo changes through.
            bInit = true;
        }

        private void sliGoTo_MouseUp(object sender, MouseEventArgs e)
        {
            // Restoring the increment resumes playback when it is non-zero or pauses when it is 0,
            // and the play state from before the drag is applied after that.
            bInit = bMousedown = false;
            sliIncrement.Value = currentIncrement;
            if (!bPlayStateAtMouseDown) PauseAnimation();
            // Writes the final slider position to the step text, which sets the simulation counter
            // once more.
            txtCurrentStep.Text = sliGoTo.Value.ToString();

        }

        private void sliIncrement_DoubleClick(object sender, EventArgs e)
        {
            // Double click sets the increment to 0, which pauses playback.
            sliIncrement.Value = 0;
        }

        private void sliGoTo_DoubleClick(object sender, EventArgs e)
        {
            // Double click jumps back to the first step.
            sliGoTo.Value = 0;
        }

        private void cmdRefreshClick(object sender, EventArgs e)
        {
            // Forces PlayAnimation to rebuild and recompute ray paths even for an unchanged
            // document.
            bRefresh = true;
            PlayAnimation();
        }

        private void frmAnimation_Load(object sender, EventArgs e)
        {

        }
    }
}
