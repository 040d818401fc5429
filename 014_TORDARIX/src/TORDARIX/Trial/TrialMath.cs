using System;

namespace TORDARIX.Trial
{
    /// <summary>Ergebnis der Startpruefung</summary>
    internal class TrialInfo
    {
        /// <summary>
        /// When this is true, Startup returns at once and the other fields keep their defaults.
        /// </summary>
        public bool Licensed;            // Seriennummern/Hardware-ID bereits gesetzt
        public bool FirstRun;            // noch kein lokaler Testzustand vorhanden
        public TrialPhase Phase;
        public int DaysLeft;
        public bool ExtensionAvailable;  // lokaler Hinweis; Server-Antwort im Verlaengerungsformular ist maszgeblich
        /// <summary>
        /// Set when the clock is more than 600 seconds behind the last seen time.
        /// </summary>
        public bool ClockProblem;        // deutliche Rueckwaertsuhr: Testphase abgelaufen
    }

    /// <summary>Anzeige-Snapshot fuer den TrialForm</summary>
    internal class TrialSnapshot
    {
        public TrialPhase Phase;
        public int DaysLeft;
        public DateTime StartLocal;
        public DateTime EndLocal;      // sichtbare Frist (inkl. evtl. Verlaengerung)
        public DateTime HardEndLocal;  // harte Frist
        public bool Extended;
        public bool ExtensionAvailable;
        public bool Denied;
        public bool Provisional;
    }

    /// <summary>
    /// Ok is also true for a provisional offline extension, and Message then explains it.
    /// </summary>
    internal class TrialExtensionResult
    {
        public bool Ok;
        public string Message = "";
    }
}
