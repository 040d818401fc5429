/*
 * Declares a contract with a read-only flag and a UI update method.
 */
using CalteNix;

namespace TalvaVio
{
    public interface IMain
    {
        bool bIsTrial { get; }

        void UpdateUI();
    }
}
