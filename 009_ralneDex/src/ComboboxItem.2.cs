/*
 * Pairs display text with an integer id; list controls show str through ToString while code reads
 * id.
 */
namespace ralneDex
{
    class ComboboxItem
    {
        internal string str = null;
        internal int id;
        public ComboboxItem(string str, int id)
        {
            this.str = str;
            this.id = id;
        }
        public override string ToString()
        {
            return str;
        }


    }
}
