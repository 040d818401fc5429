/*
 * Pairs display text with an integer id; ToString returns only the text, so lists show just that.
 */
using System.Windows.Forms;

namespace ralneDex {
    internal class ComboboxItem {
        internal string str;
        internal int id;
        public ComboboxItem(string str, int id) {
            this.str = str;
            this.id = id;
        }
        public override string ToString() {
            return str;
        }
    }
}
