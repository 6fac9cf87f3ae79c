// Stand-in for the host's combo box controls (not the real host API). ComboBoxControl is a WinForms
// ComboBox of Items (name and value): Force keeps the choice to the list, otherwise a name can be
// typed. As an INI buddy it stores the chosen name, or the value (the "alias") when NameOrAlias is
// Alias. A value asked for before the list holds it is chosen when the list is filled.
// CheckedComboBoxControl is a list of items with check boxes.
using System;
using System.Linq;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls.ControlsDefinition;

namespace Ixritra.GX.Controls
{
    public class ComboBoxControl : ComboBox, BaseControl, IParam
    {
        bool force;
        string wanted;

        public string DefaultValue { get; set; }
        public Control ErrorProviderBuddy { get; set; }
        public ListItemEnum NameOrAlias { get; set; }
        public bool Required { get; set; }
        public Control SnapControl { get { return this; } }
        public string GetParam(string group, string name) { return Rules.GetParam(group, name); }
        public void SetParam(string group, string name, string value) { CSYS.SetString(group, name, value); }
        public string FormatINIErrorString(string message) { return Rules.FormatINIErrorString(this, message); }

        /// <summary>The choice must be an item of the list.</summary>
        public bool Force
        {
            get { return force; }
            set { force = value; DropDownStyle = value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        bool ByAlias { get { return NameOrAlias == ListItemEnum.Alias || NameOrAlias == ListItemEnum.ValuePlusAlias; } }

        /// <summary>Fills the list with the items (name, value) of a list.</summary>
        public void Init(CLST lst) { Init(lst, 0); }

        public void Init(CLST lst, int mode)
        {
            string keep = wanted ?? (SelectedIndex >= 0 ? strGetName() : string.IsNullOrEmpty(DefaultValue) ? null : DefaultValue);
            Items.Clear();
            foreach (var kv in lst.Items) Items.Add(new Item(kv.Key, kv.Value));
            if (keep != null) Choose(keep, false);
        }

        public void AddItem(string name) { AddItem(name, name); }

        public void AddItem(string name, string value)
        {
            Items.Add(new Item(name, value));
            if (wanted != null) Choose(wanted, ByAlias);
        }

        public string strGetName()
        {
            var item = SelectedItem as Item;
            return item != null ? item.Name : SelectedItem != null ? SelectedItem.ToString() : Text.Trim();
        }

        public string strGetValue()
        {
            var item = SelectedItem as Item;
            return item != null ? item.Value : SelectedItem != null ? SelectedItem.ToString() : Text.Trim();
        }

        /// <summary>The choice as stored in the settings: its name, or its value when shown by alias.</summary>
        public string CurrentValue() { return ByAlias ? strGetValue() : strGetName(); }

        public void SetCurrentValue(string value) { Choose(value ?? "", ByAlias); }

        public void SetName(string name) { Choose(name ?? "", false); }

        public void SetValue(string value) { Choose(value ?? "", true); }

        /// <summary>Chooses the item of that name (or value); else types the text, or, when the list is
        /// forced, keeps it to choose once the list holds it.</summary>
        void Choose(string text, bool byValue)
        {
            int i = Find(text, byValue);
            if (i < 0) i = Find(text, !byValue);
            if (i >= 0) { wanted = null; SelectedIndex = i; return; }
            if (text.Length == 0) { wanted = null; SelectedIndex = -1; if (!force) Text = ""; return; }
            wanted = text;
            if (!force) { SelectedIndex = -1; Text = text; }
        }

        int Find(string text, bool byValue)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i] as Item;
                string s = item == null ? Items[i].ToString() : byValue ? item.Value : item.Name;
                if (string.Equals(s, text, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndex >= 0) wanted = null;
            base.OnSelectedIndexChanged(e);
        }

        string IParam.Value
        {
            get { return CurrentValue(); }
            set { Choose(value ?? DefaultValue ?? "", ByAlias); }
        }

        string IParam.Error() { return Required && strGetName().Length == 0 ? Rules.Required : null; }
    }

    public class CheckedComboBoxControl : CheckedListBox, BaseControl, IParam
    {
        public string DefaultValue { get; set; }
        public Control ErrorProviderBuddy { get; set; }
        public ListItemEnum NameOrAlias { get; set; }
        public bool Required { get; set; }

        public int Count { get { return Items.Count; } }
        public string GetParam(string group, string name) { return Rules.GetParam(group, name); }
        public void SetParam(string group, string name, string value) { CSYS.SetString(group, name, value); }
        public string FormatINIErrorString(string message) { return Rules.FormatINIErrorString(this, message); }

        public void AppendItem(string name, string value, bool check) { Items.Add(new Item(name, value), check); }

        public bool IsItemChecked(int index) { return GetItemChecked(index); }

        public string ItemName(int index) { return Items[index].ToString(); }

        public void SetItemCheck(int index, bool check) { SetItemChecked(index, check); }

        /// <summary>As an INI buddy: the checked names, separated by commas.</summary>
        string IParam.Value
        {
            get { return string.Join(",", CheckedItems.Cast<object>().Select(o => o.ToString())); }
            set
            {
                string[] names = (value ?? DefaultValue ?? "").Split(',').Select(s => s.Trim()).ToArray();
                for (int i = 0; i < Items.Count; i++)
                    SetItemChecked(i, names.Contains(ItemName(i), StringComparer.OrdinalIgnoreCase));
            }
        }

        string IParam.Error() { return Required && CheckedItems.Count == 0 ? Rules.Required : null; }
    }
}
