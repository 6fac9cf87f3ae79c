// Stand-in for the host's list item (not the real host API): an item of a combo box, a name and
// a value (the "alias"). It shows its name; two items are equal when their names are (without
// case), so a combo's Items.Contains(new Item(name, ...)) finds the item of that name.
using System;

namespace Ixritra.GX.Controls
{
    public class Item
    {
        internal readonly string Name, Value;

        public Item(string name, string value)
        {
            Name = name ?? "";
            Value = value ?? "";
        }

        public override string ToString() { return Name; }

        public override bool Equals(object obj)
        {
            var o = obj as Item;
            return o != null && string.Equals(o.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode() { return StringComparer.OrdinalIgnoreCase.GetHashCode(Name); }
    }
}
