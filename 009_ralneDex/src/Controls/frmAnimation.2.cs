/*
 * Runs a playback bar for a simulation animation of the active Inventor assembly. Play prepares
 * the simulation (running a new one when the assembly has no usable step data) and starts a
 * background STA thread that runs the simulation's ShowAnimation. Pause suspends that thread and
 * Play resumes it. Abort kills the thread, waits for it to end, detaches handlers and deletes the
 * named animation graphics. The bInit and bMousedown flags keep programmatic slider and text
 * updates from restarting playback. Frame count, window position and the flipped state are saved
 * through AppSettings and a per-document settings file, and a timer keeps the bar docked to the
 * active view.
 */
using ralneDex.TORDARIX_Controls;
using System;
using System.Drawing;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using ralneDex;
using Inventor;
using ralneDex.Classes;

namespace ralneDex.Controls
{
    public partial class frmAnimation : TORDARIX_WindowsForm
    {
        /// <summary>
        /// Raised by the bAnimationInvalidated setter; PlayAnimation subscribes
        /// frmAnimation_AnimationSettingsChanged so that a true value pauses playback.
        /// </summary>
        public event AnimationSettingsChangedEventHandler AnimationSettingsChanged;
        /// <summary>
        /// True between a play request and the next pause; sliGoTo_MouseDown reads it to restore
        /// the play state after a drag.
        /// </summary>
        private bool bPlaying = false;
        /// <summary>
        /// Set by the refresh button; forces PlayAnimation down the rebuild path and into a new
        /// simulation, then is cleared there.
        /// </summary>
        private bool bRefresh = false;
        private bool bDocumentChanged = false;
        /// <summary>
        /// While true, the ValueChanged and TextChanged handlers skip the work they would do for a
        /// user edit; code sets it around programmatic control updates.
        /// </summary>
        private bool bInit = false;
        /// <summary>
        /// the thread that consecutively shows all states
        /// </summary>
        private Thread currentAnimation = null;
        /// <summary>
        /// Starts true, so the first play is never treated as up to date.
        /// </summary>
        private bool _bAnimationInvalidated = true;
        public delegate void AnimationSettingsChangedEventHandler(bool changed);

        /// <summary>
        /// Only "Deutsch" replaces the two captions; any other language keeps the designer's
        /// English text.
        /// </summary>
        internal void initLanguage()
        {
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                lblNumberOfFrames.Text = "Einzelbilder";
                grpGeneral.CaptionText = "Allgemein";
            }
        }

        // Settings
        // bFlipped is true when the window should be flipped
        private bool bFlipped = false;

        //the forms constructor
        public frmAnimation()
        {
            // Must run first: LoadSettings writes txtSteps.Value and the BFlipped setter resizes
            // the form, and both need the controls created here.
            InitializeComponent();
            // Make sure the app does not pop up in the top left corner.
            Opacity = 0;
            initLanguage();
            // First init the settings to load the width and location.
            LoadSettings();

            // If subscribing fails the error is only logged, and document switches then never set
            // bDocumentChanged.
            try
            {
                TORDARIX_Utility.LambdaSpectApplication.InventorActiveDocumentChangedEvent += new TORDARIX_LambdaSpectApplication.InventorActiveDocumentChangedEventHandler(LambdaSpectApplication_InventorActiveDocumentChangedEvent);
            }
            catch
            {
                TORDARIX_Utility.Log("Exception in TORDARIX_Animation");
            }
        }

        /// <summary>
        /// Only sets the flag; GetAnimationUpToDate reads it, so the next play rebuilds the
        /// animation for the new document.
        /// </summary>
        private void LambdaSpectApplication_InventorActiveDocumentChangedEvent(Document ActiveDocument)
        {
            bDocumentChanged = true;
        }

        /// <summary>
        /// currentIncrement and bPlayStateAtMouseDown hold the increment and play state from before
        /// a sliGoTo drag so that MouseUp can restore them; bMousedown marks the drag.
        /// </summary>
        private int currentIncrement = 0;
        private bool bMousedown = false;
        private bool bPlayStateAtMouseDown = false;
        //animate the solution
        private bool PrepareAnimation(bool NewSimulationRequired)
        {
            // Returns true only when a simulation exists, the active assembly has at least one
            // non-null step-data entry, and Simulation.PrepareAnimation succeeds; any exception
            // returns false.
            TORDARIX_Utility.Log("PrepareAnimation start");
            TORDARIX_Utility.Log("NewSimulationRequired+ " + NewSimulationRequired);
            try
            {
                Inventor.AssemblyDocument TheActiveDocument = (TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument);
                // The simulation runs first so that the step data checked below can exist.
                if (NewSimulationRequired)
                {
                    TORDARIX_Utility.Log("PrepareAnimation - StartSimulation");
                    Dialogs.frmBrowserDialog.StartSimulation();
                }
                // Cleared before the checks, so a document switch counts as handled even when
                // preparation then fails.
                bDocumentChanged = false;
                if (TORDARIX_Utility.LambdaSpectApplication.Simulation != null)
                {
                    // FirstOrDefault(data => data != null) tests for any non-null entry; a list
                    // that holds only nulls counts as no data.
                    if (TORDARIX_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument) && TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument].FirstOrDefault(data => data != null) != null)
                    {
                        if (!TORDARIX_Utility.LambdaSpectApplication.Simulation.PrepareAnimation())
                        {
                            return false;
                        }

                        // The animation graphics are set up only after PrepareAnimation has
                        // succeeded.
                        TORDARIX_Utility.LambdaSpectApplication.Simulation.InitializeAnimationClientGraphics();
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                TORDARIX_Utility.Log("Exception in TORDARIX_Animation > cmdAnimate_Click");
                return false;
            }
        }

        /// <summary>
        /// reload settings from file
        /// </summary>
        public void LoadSettings()
        {
            // Setting txtSteps.Value below fires txtSteps_TextChanged; bInit keeps that from
            // invalidating the animation and saving straight back.
            bInit = true;
            // Load all settings
            AppSettings Settings = new AppSettings();
            // First init the settings to load the width and location.
            Location = AppSettings.ValidateLocation(Settings.Settings.frmAnimationDlg_Position);
            // Goes through the property, so the form height is recomputed for the stored flip
            // state.
            BFlipped = Settings.Settings.frmAnimationFlipped;

            // Animation settings are read for whichever document is active now; the frame count
            // shown comes from them.
            TORDARIX_Utility.LambdaSpectApplication.AnimationSettings = TORDARIX_Utility.LambdaSpectApplication.LoadAnimationSettingsFromFile(TORDARIX_Utility.InvApp.ActiveDocument);

            // Init the controls
            txtSteps.Value = (double)TORDARIX_Utility.LambdaSpectApplication.AnimationSettings.FrameCount;
            bInit = false;
        }

        /// <summary>
        /// save settings to file
        /// </summary>
        public void SaveSettings()
        {
            // ImpulsLength is reset to 1 on every save, and the double in txtSteps is truncated to
            // an int frame count.
            TORDARIX_Utility.LambdaSpectApplication.AnimationSettings.ImpulsLength = 1;
            TORDARIX_Utility.LambdaSpectApplication.AnimationSettings.FrameCount = (int)txtSteps.Value;

            // Per-document animation settings are written first; window position and flip state
            // then go to the application settings.
            TORDARIX_Utility.LambdaSpectApplication.SaveAnimationSettingsToFile(TORDARIX_Utility.InvApp.ActiveDocument, TORDARIX_Utility.LambdaSpectApplication.AnimationSettings);


            // Now save the settings.
            AppSettings Settings = new AppSettings();
            Settings.Settings.frmAnimationDlg_Position = this.Location;
            Settings.Settings.frmAnimationFlipped = BFlipped;
            Settings.Save();
        }

        /// <summary>
        /// Invalid text neither invalidates nor saves. A valid user edit sets
        /// bAnimationInvalidated, whose event pauses a running animation when the handler is
        /// attached.
        /// </summary>
        private void txtSteps_TextChanged(object sender, EventArgs e)
        {
            if (txtSteps.ValidNumber)
            {
                if (bInit) return;
                bAnimationInvalidated = true;
                SaveSettings();
            }
        }


        /// <summary>
        /// Same invalidate-and-save pattern as txtSteps_TextChanged, with no number check.
        /// </summary>
        private void txtImpulseSteps_TextChanged(object sender, EventArgs e)
        {
            if (bInit) return;
            bAnimationInvalidated = true;
            SaveSettings();
        }

        private void chkRewind_CheckedChanged(object sender, EventArgs e)
        {
            if (bInit) return;
        }

        /// <summary>
        /// Swaps back to the record button (the off-screen point hides a button), stops frame
        /// saving, pauses, then starts ImageViewer.exe from this assembly's folder. The frame
        /// folder is passed in quotes so that a path with spaces stays one argument.
        /// </summary>
        private void lblStopCamera_Click(object sender, EventArgs e)
        {
            lblSave.Location = new Point(685, 0);
            lblStopCamera.Location = new Point(-1000, -1000);
            TORDARIX_Utility.LambdaSpectApplication.Simulation.SaveFrames = false;
            PauseAnimation();
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\ImageViewer.exe", "\"" + TORDARIX_Utility.LambdaSpectApplication.Simulation.CurrentAnimation.sAnimationFolder + "\""));
        }

        /// <summary>
        /// A trial licence only shows a message. Otherwise playback is started or resumed if
        /// needed, the stop-recording button is shown, and a fresh TORDARIX_AnimationClass receives
        /// the frames before SaveFrames is turned on.
        /// </summary>
        private void lblSave_Click(object sender, EventArgs e)
        {
            if (TORDARIX_Utility.bTrialLicence)
            {
                string s = "";
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    s = "Das Aufzeichnen der Animation steht nur in der Vollversion von LambdaSpect zur Verfügung.";
                }
                else
                {
                    s = "Animations can only be recorded in the full version of LambdaSpect.";
                }
                MessageBox.Show(s, "TORDARIX LambdaSpect", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                try
                {
                    // True when there is no thread, it has ended, or it is suspended;
                    // PlayAnimation then rebuilds or resumes as needed.
                    if (currentAnimation == null || !currentAnimation.IsAlive || currentAnimation.ThreadState == System.Threading.ThreadState.Suspended)
                    {
                        PlayAnimation();
                    }
                    lblStopCamera.Location = new Point(685, 0);
                    lblSave.Location = new Point(-1000, -1000);
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.CurrentAnimation = new TORDARIX_AnimationClass();
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.SaveFrames = true;
                }
                catch (Exception ex)
                {
                    // On failure the record button comes back, so the bar does not stay in
                    // recording mode.
                    lblSave.Location = new Point(685, 0);
                    lblStopCamera.Location = new Point(-1000, -1000);
                    TORDARIX_Utility.Log(ex.ToString());
                }
            }
        }

        /// <summary>
        /// The setter stores the value and then raises AnimationSettingsChanged. With no subscriber
        /// the call throws a NullReferenceException, and the empty catch absorbs it along with any
        /// exception from a handler.
        /// </summary>
        public bool bAnimationInvalidated
        {
            get => _bAnimationInvalidated;
            set
            {
                _bAnimationInvalidated = value;
                try
                {
                    this.AnimationSettingsChanged(value);
                }
                catch (Exception) { }
            }
        }

        private void lblPlay_Click(object sender, EventArgs e)
        {
            TORDARIX_Utility.Log("lblPlay_Click");
            PlayAnimation();
        }

        /// <summary>
        /// Takes one of three paths: a full rebuild when the animation is out of date or a refresh
        /// was asked for, a resume when the thread is suspended, and otherwise only the button swap
        /// while the thread keeps running.
        /// </summary>
        internal void PlayAnimation()
        {
            try
            {
                TORDARIX_Utility.Log("PlayAnimation()");
                // switch between play and pause buttons
                lblPause.Location = new Point(3, 0);
                lblPlay.Location = new Point(-1000, -1000);
                bPlaying = true;

                // Zero means standing still, so play forces a step of 1. With bInit false, this
                // assignment raises sliIncrement_ValueChanged, which calls PlayAnimation again.
                if (sliIncrement.Value == 0)
                {
                    sliIncrement.Value = 1;
                }
                TORDARIX_Utility.Log("sliIncrement.Value: " + sliIncrement.Value.ToString());
                bool newSimulationRequired;
                if (!GetAnimationUpToDate() || bRefresh)
                {
                    TORDARIX_Utility.Log("!GetAnimationUpToDate()");
                    // if the old animation is not up to date then stop the old one and start a new one.
                    Abort();
                    // bInit stops the reset to 1 from replaying through sliIncrement_ValueChanged.
                    bInit = true;
                    sliIncrement.Value = 1;
                    bInit = false;

                    // A new simulation is needed when the active assembly has no entry, its entry
                    // holds only nulls, or a refresh was asked for; bRefresh is cleared right
                    // after so it acts once.
                    newSimulationRequired = !TORDARIX_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument) || TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument].FirstOrDefault(data => data != null) == null || bRefresh;
                    bRefresh = false;
                    TORDARIX_Utility.Log(" Check - newSimulationRequired: ");
                    TORDARIX_Utility.Log("!SimulationStepData.ContainsKey(ActiveDocument): " + !TORDARIX_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument));
                    if (TORDARIX_Utility.LambdaSpectApplication.SimulationStepData.ContainsKey(TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument))
                    {
                        TORDARIX_Utility.Log("TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument].FirstOrDefault(data => data != null) == null: " + (TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument].FirstOrDefault(data => data != null) == null));
                    }
                    TORDARIX_Utility.Log("AssemblyDirty: " + TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty);

                    TORDARIX_Utility.Log(" --> newSimulationRequired: " + newSimulationRequired);
                    // When preparation fails the Play button is restored and no thread is started.
                    if (!PrepareAnimation(newSimulationRequired))
                    {
                        lblPlay.Location = new Point(3, 0);
                        lblPause.Location = new Point(-1000, -1000);
                        return;
                    }
                    // Set only after a successful preparation; the false value reaches
                    // frmAnimation_AnimationSettingsChanged, which pauses only on true.
                    bAnimationInvalidated = false;

                    TORDARIX_Utility.Log("currentAnimation = new Thread(...)");
                    currentAnimation = new System.Threading.Thread(() => TORDARIX_Utility.LambdaSpectApplication.Simulation.ShowAnimation());
                    // The apartment state can only be set before Start.
                    currentAnimation.SetApartmentState(ApartmentState.STA);
                    // End-of-loop resets the step counter, while a settings change or a dirty
                    // assembly pauses playback; Abort removes all three handlers again.
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.LightSimAnimationEndOfLoopEvent += new TORDARIX_LightSimClass.LightSimAnimationEndOfLoopEventHandler(Simulation_LightSimAnimationEndOfLoopEvent);
                    this.AnimationSettingsChanged += new AnimationSettingsChangedEventHandler(frmAnimation_AnimationSettingsChanged);
                    TORDARIX_Utility.LambdaSpectApplication.AssemblyDirtyChanged += new TORDARIX_LambdaSpectApplication.AssemblyDirtyChangedEventHandler(LambdaSpectApplication_AssemblyDirtyChanged);
                    TORDARIX_Utility.Log("ActiveView.Update()");
                    TORDARIX_Utility.InvApp.ActiveView.Update();
                    TORDARIX_Utility.Log("AssemblyDirty = false;");
                    // Cleared so GetAnimationUpToDate treats the model as matching this animation
                    // until the next edit sets it again.
                    TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty = false;
                    // Disable the usage of commands to make it fancier and to prevent the user from changing the model
                    TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = true;
                    TORDARIX_Utility.Log("currentAnimation.Start()");
                    currentAnimation.Start();

                    bInit = true;
                    // The slider indexes zero-based steps: with 500 steps its range is 0..499.
                    // bInit hides any value clamping from sliGoTo_ValueChanged.
                    sliGoTo.Maximum = TORDARIX_Utility.LambdaSpectApplication.Simulation.overallStepsCount - 1;
                    bInit = false;
                }
                else if (currentAnimation != null && currentAnimation.ThreadState == System.Threading.ThreadState.Suspended)
                {
                    // The suspended thread is resumed, and user interaction is disabled again
                    // because PauseAnimation had enabled it.
                    TORDARIX_Utility.Log("currentAnimation.ThreadState == ThreadState.Suspended");
                    // If the anumation is up to date and the Thread is suspended simply resume the animation.
                    TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = true;
                    TORDARIX_Utility.Log(" currentAnimation.Resume()");
                    currentAnimation.Resume();
                }
            }
            catch (Exception)
            {
                // Any failure re-enables user interaction so that Inventor is not left locked.
                TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = false;
            }
        }

        private void LambdaSpectApplication_AssemblyDirtyChanged(bool nowDirty)
        {
            TORDARIX_Utility.Log("LambdaSpectApplication_AssemblyDirtyChanged");
            if (nowDirty) PauseAnimation();
        }

        private void frmAnimation_AnimationSettingsChanged(bool changed)
        {
            TORDARIX_Utility.Log("frmAnimation_AnimationSettingsChanged");
            if (changed) PauseAnimation();
        }

        /// <summary>
        /// Returns false if there is no thread, the assembly is dirty, settings were invalidated,
        /// or the active document changed; only when none holds does play resume instead of
        /// rebuilding.
        /// </summary>
        private bool GetAnimationUpToDate()
        {
            TORDARIX_Utility.Log("GetAnimationUpToDate()");
            TORDARIX_Utility.Log("currentAnimation == null ? " + (currentAnimation == null).ToString());
            if (currentAnimation == null) return false;
            TORDARIX_Utility.Log("TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty ? " + TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty.ToString());
            if (TORDARIX_Utility.LambdaSpectApplication.AssemblyDirty) return false;
            TORDARIX_Utility.Log("bAnimationInvalidated ? " + bAnimationInvalidated);
            if (bAnimationInvalidated) return false;
            if (bDocumentChanged) return false;
            return true;
        }

        private void lblPause_Click(object sender, EventArgs e)
        {
            PauseAnimation();
        }

        /// <summary>
        /// User interaction is re-enabled and bPlaying cleared first, whatever state the thread is
        /// in. Only a live thread that is not suspended is suspended, and the finally re-enables
        /// interaction even if Suspend throws.
        /// </summary>
        private void PauseAnimation()
        {
            try
            {
                TORDARIX_Utility.Log("UserInteractionDisabled = false");
                TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = false;
                bPlaying = false;

                // Is there an animation which can be paused?
                if (currentAnimation != null && currentAnimation.IsAlive && currentAnimation.ThreadState != System.Threading.ThreadState.Suspended)
                {
                    TORDARIX_Utility.Log("currentAnimation != null && currentAnimation.IsAlive && currentAnimation.ThreadState != ThreadState.Suspended");
                    lblPlay.Location = new Point(3, 0);
                    lblPause.Location = new Point(-10000, -1000);
                    this.Invalidate();
                    // Pause the animation!
                    TORDARIX_Utility.Log("currentAnimation.Suspend()");
                    currentAnimation.Suspend();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = false;
            }
        }

        private void lblStop_Click(object sender, EventArgs e)
        {
            TORDARIX_Utility.Log("lblStop_Click");
            Abort();
        }

        /// <summary>
        /// A suspended thread is resumed first so that it can run to its abort.
        /// </summary>
        internal void Abort()
        {
            try
            {
                TORDARIX_Utility.Log("Abort()");
                if (currentAnimation != null && currentAnimation.IsAlive)
                {
                    TORDARIX_Utility.Log("currentAnimation != null && currentAnimation.IsAlive");
                    if (currentAnimation.ThreadState == System.Threading.ThreadState.Suspended)
                    {
                        currentAnimation.Resume();
                    }
                    TORDARIX_Utility.Log("currentAnimation.Abort()");
                    currentAnimation.Abort();
                    // Wait until the animation is finished so that there is no instability for example concerning the faces.
                    while (currentAnimation.IsAlive)
                    {
                        // Pumps window messages while waiting so that the form stays responsive
                        // until the thread ends.
                        Application.DoEvents();
                    }
                    // Nulling the thread makes GetAnimationUpToDate return false, so the next play
                    // rebuilds.
                    currentAnimation = null;

                    // Removing through new delegate instances works because delegates compare
                    // equal when target and method match.
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.LightSimAnimationEndOfLoopEvent -= new TORDARIX_LightSimClass.LightSimAnimationEndOfLoopEventHandler(Simulation_LightSimAnimationEndOfLoopEvent);
                    this.AnimationSettingsChanged -= new AnimationSettingsChangedEventHandler(frmAnimation_AnimationSettingsChanged);
                    TORDARIX_Utility.LambdaSpectApplication.AssemblyDirtyChanged -= new TORDARIX_LambdaSpectApplication.AssemblyDirtyChangedEventHandler(LambdaSpectApplication_AssemblyDirtyChanged);
                    this.Invalidate();

                }
                // Delete al client graphics which are stored so that a new animation frame will be computed in the next play function call.
                TORDARIX_Utility.Log("GraphicsDataSetsCollection[TORDARIX_LambdaSpectAnimation].Delete()");
                // Deleting uses empty catches because a missing named set, or a non-assembly
                // document giving null, throws and is ignored.
                try
                {
                    (TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).GraphicsDataSetsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch
                {
                }

                TORDARIX_Utility.Log("ClientGraphicsCollection[TORDARIX_LambdaSpectAnimation].Delete()");
                try
                {
                    (TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.ClientGraphicsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch
                {
                }
                // The view update makes the deleted graphics disappear before control returns.
                TORDARIX_Utility.InvApp.ActiveView.Update();
                TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = false;
            }
            catch (Exception)
            {
            }
            finally
            {
                TORDARIX_Utility.InvApp.UserInterfaceManager.UserInteractionDisabled = false;
            }
        }

        /// <summary>
        /// The simulation sends the counter value to restart from when it reaches the end of a
        /// loop.
        /// </summary>
        void Simulation_LightSimAnimationEndOfLoopEvent(int resetValue)
        {
            TORDARIX_Utility.Log("Simulation_LightSimAnimationEndOfLoopEvent - resetValue==" + resetValue);
            TORDARIX_Utility.LambdaSpectApplication.Simulation.Counter = resetValue;
        }

        /// <summary>
        /// Simulation.Increment is set before clamping, and the clamp rewrites the text, which
        /// refires this handler. Typing 80 sets Increment to 80; the clamp sets the slider to 50
        /// and the text to "50"; the nested call sets Increment to 50 and clears bInit; the outer
        /// call then writes 50 to the slider again.
        /// </summary>
        private void Increment_TextChanged(object sender, EventArgs e)
        {
            if (TORDARIX_Utility.validateNumericInput(txtIncrement, TORDARIX_Utility.ForeColor))
            {
                if (TORDARIX_Utility.LambdaSpectApplication.Simulation != null)
                {
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.Increment = System.Convert.ToInt32(txtIncrement.Text);
                }
                bInit = true;
                if (Int32.Parse(txtIncrement.Text) < sliIncrement.Minimum)
                {
                    sliIncrement.Value = (int)sliIncrement.Minimum;
                    txtIncrement.Text = sliIncrement.Value.ToString();
                }
                if (Int32.Parse(txtIncrement.Text) > sliIncrement.Maximum)
                {
                    sliIncrement.Value = (int)sliIncrement.Maximum;
                    txtIncrement.Text = sliIncrement.Value.ToString();
                }
                TORDARIX_Utility.Log("Increment_TextChanged - " + txtIncrement.Text);
                sliIncrement.Value = (int)Int32.Parse(txtIncrement.Text);
                bInit = false;
            }
        }

        /// <summary>
        /// The text copy fires Increment_TextChanged, which updates Simulation.Increment. Outside a
        /// drag, zero pauses and any other value goes to PlayAnimation, which rebuilds, resumes or
        /// leaves a running thread alone.
        /// </summary>
        private void sliIncrement_ValueChanged(object sender, EventArgs e)
        {
            if (!bInit)
            {
                TORDARIX_Utility.Log("sliIncrement_ValueChanged - " + sliIncrement.Value.ToString());
                txtIncrement.Text = sliIncrement.Value.ToString();
                // if the animation is already running restart it
                if (!bMousedown)
                {
                    if (sliIncrement.Value == 0)
                    {
                        PauseAnimation();
                    }
                    else
                    {
                        PlayAnimation();
                    }

                }
            }
        }

        /// <summary>
        /// Passes the value through during a drag even though sliGoTo_MouseDown set bInit; the text
        /// change then moves Simulation.Counter, which is how the slider seeks.
        /// </summary>
        private void sliGoTo_ValueChanged(object sender, EventArgs e)
        {
            if (!bInit || bMousedown)
            {
                txtCurrentStep.Text = sliGoTo.Value.ToString();
            }
        }

        /// <summary>
        /// Same clamp-and-refire pattern as Increment_TextChanged, applied to Simulation.Counter
        /// within sliGoTo's 0..overallStepsCount-1 range.
        /// </summary>
        private void txtCurrentStep_TextChanged(object sender, EventArgs e)
        {
            if (TORDARIX_Utility.validateNumericInput(txtCurrentStep, TORDARIX_Utility.ForeColor))
            {
                if (TORDARIX_Utility.LambdaSpectApplication.Simulation != null)
                {
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.Counter = System.Convert.ToInt32(txtCurrentStep.Text);
                }
                bInit = true;
                if (Int32.Parse(txtCurrentStep.Text) < sliGoTo.Minimum)
                {
                    sliGoTo.Value = (int)sliGoTo.Minimum;
                    txtCurrentStep.Text = sliGoTo.Value.ToString();
                }
                if (Int32.Parse(txtCurrentStep.Text) > sliGoTo.Maximum)
                {
                    sliGoTo.Value = (int)sliGoTo.Maximum;
                    txtCurrentStep.Text = sliGoTo.Value.ToString();
                }
                sliGoTo.Value = (int)Int32.Parse(txtCurrentStep.Text);
                bInit = false;
            }
        }

        /// <summary>
        /// Steps the increment down by one but not below the slider minimum of -50; the value
        /// handler then plays, or pauses at zero.
        /// </summary>
        private void lblRWD_Click(object sender, EventArgs e)
        {
            if (sliIncrement.Value > sliIncrement.Minimum) sliIncrement.Value -= 1;
        }

        /// <summary>
        /// Steps the increment up by one but not above the maximum of 50.
        /// </summary>
        private void lblFFWD_Click(object sender, EventArgs e)
        {
            if (sliIncrement.Value < sliIncrement.Maximum) sliIncrement.Value += 1;
        }

        /// <summary>
        /// A zero increment pauses through the value handler; the step then moves back one,
        /// wrapping from the minimum to the maximum.
        /// </summary>
        private void lblStepBack_Click(object sender, EventArgs e)
        {
            sliIncrement.Value = 0;
            if (sliGoTo.Value > sliGoTo.Minimum) sliGoTo.Value -= 1;
            else sliGoTo.Value = (int)sliGoTo.Maximum;
        }

        /// <summary>
        /// Moves one step forward after pausing, wrapping from the maximum to 0.
        /// </summary>
        private void lblNextStep_Click(object sender, EventArgs e)
        {
            sliIncrement.Value = 0;
            if (sliGoTo.Value < sliGoTo.Maximum) sliGoTo.Value += 1;
            else sliGoTo.Value = 0;
        }

        private void chkDeleteScreenshots_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The property resizes the form at once; the new state is saved unless bInit is set.
        /// </summary>
        private void cmdFlip_Click(object sender, EventArgs e)
        {
            BFlipped = !BFlipped;
            if (bInit) return;
            SaveSettings();
        }

        /// <summary>
        /// Height is 76 when flipped and 32 otherwise, plus a DPI extra: 0 at 96 dpi, 5 at 120 and
        /// 15 at 144. A flipped bar at 144 dpi gets 76 + 15 = 91; other DPI values add nothing.
        /// </summary>
        public bool BFlipped
        {
            get => bFlipped;
            set
            {
                bFlipped = value;
                float DpiPct = CreateGraphics().DpiX;
                var cmdRefreshVariablePart = 0;
                if (DpiPct == 120) cmdRefreshVariablePart = 5;
                else if (DpiPct == 144) cmdRefreshVariablePart += 15;
                if (bFlipped)
                {
                    this.Height = 76 + cmdRefreshVariablePart;
                }
                else
                {
                    this.Height = 32 + cmdRefreshVariablePart;
                }
            }
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which aborts the animation and restores the plot.
            Close();
        }

        /// <summary>
        /// Aborts playback, deletes the animation graphics and updates the view, then has the
        /// simulation show its own client graphics again and clear its animation cache. Graphics
        /// failures are ignored, as they are in Abort.
        /// </summary>
        private void frmAnimation_FormClosing(object sender, FormClosingEventArgs e)
        {
            TORDARIX_Utility.Log("frmAnimation_FormClosing");
            try
            {
                Abort();
            }
            catch
            {
            }
            //the plot must be shown again after the window is closed
            if (TORDARIX_Utility.InvApp.ActiveDocument != null)
            {
                // delete al client graphics which are stored so that a new animation frame will be computet in the next play function call.
                try
                {
                    (TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).GraphicsDataSetsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch
                {
                }

                try
                {
                    (TORDARIX_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.ClientGraphicsCollection["TORDARIX_LambdaSpectAnimation"].Delete();
                }
                catch
                {
                }

                TORDARIX_Utility.InvApp.ActiveView.Update();

                //Plot should be shown again
                if (TORDARIX_Utility.LambdaSpectApplication.Simulation != null)
                {
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.ShowClientGraphics();
                    TORDARIX_Utility.LambdaSpectApplication.Simulation.ClearAnimationCache();
                }
            }
        }

        /// <summary>
        /// timer1 is enabled in the designer and runs this on each tick. The bar is centred along
        /// the bottom edge of the active view: with view Left 100, Width 1000 and form width 747,
        /// Left = 100 + 500 - 373 = 227 (integer halves).
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.Left = TORDARIX_Utility.InvApp.ActiveView.Left + TORDARIX_Utility.InvApp.ActiveView.Width / 2 - this.Width / 2;
            this.Top = TORDARIX_Utility.InvApp.ActiveView.Top + TORDARIX_Utility.InvApp.ActiveView.Height - this.Height;
        }

        /// <summary>
        /// Selecting everything on click lets typing replace the value.
        /// </summary>
        private void txtSteps_Click(object sender, EventArgs e)
        {
            txtSteps.SelectAll();
        }

        /// <summary>
        /// Remembers the increment and play state, starts playback if stopped so seeking has a
        /// running thread, then sets the increment to 0 to hold the frame. That zero reaches
        /// Increment_TextChanged, but bMousedown keeps it from pausing. bInit is set afterwards and
        /// stays on for the whole drag.
        /// </summary>
        private void sliGoTo_MouseDown(object sender, MouseEventArgs e)
        {
            bMousedown = true;
            currentIncrement = sliIncrement.Value;
            bPlayStateAtMouseDown = bPlaying;
            if (!bPlaying) PlayAnimation();
            sliIncrement.Value = 0;
            bInit = true;
        }

        /// <summary>
        /// Both flags are cleared before the increment is restored, so its handler plays again
        /// unless the value was 0. It pauses if playback was off before the drag, and the final
        /// text write sets Counter to the position where the drag ended.
        /// </summary>
        private void sliGoTo_MouseUp(object sender, MouseEventArgs e)
        {
            bMousedown = bInit = false;
            sliIncrement.Value = currentIncrement;
            if (!bPlayStateAtMouseDown)
            {
                PauseAnimation();
            }
            txtCurrentStep.Text = sliGoTo.Value.ToString();
        }

        private void sliIncrement_DoubleClick(object sender, EventArgs e)
        {
            // Zero increment pauses playback through sliIncrement_ValueChanged.
            sliIncrement.Value = 0;
        }

        private void sliGoTo_DoubleClick(object sender, EventArgs e)
        {
            // Unless bInit is set, this moves Counter to the first step through the text box.
            sliGoTo.Value = 0;
        }

        private void cmdRefreshClick(object sender, EventArgs e)
        {
            // bRefresh makes PlayAnimation abort, run a new simulation and rebuild even when the
            // animation is up to date.
            bRefresh = true;
            PlayAnimation();
        }

        private void frmAnimation_Load(object sender, EventArgs e)
        {

        }
    }
}
