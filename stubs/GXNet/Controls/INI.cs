// Stand-in for the host's INI component (not the real host API): a dialog's settings group and
// its parameters. Each parameter (Name, DefaultValue) may have a buddy control: the INI loads the
// settings into the buddies (RefreshControls and the Sync...ToMatchDisk calls; a missing setting
// gives the parameter's default, or the control's own) and writes the buddies back
// (SyncDiskToMatchCurrentControls). Loading sets the controls as a user would, so their change
// events are raised.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls.ControlsDefinition;
using StandIn;

namespace Ixritra.GX.Controls
{
    public class INI : Component
    {
        ContainerControl container;

        public INI() { }
        public INI(IContainer container) { if (container != null) container.Add(this); }

        public string GroupName { get; set; }
        StringParameter[] strings;
        IntParameter[] ints;
        RealParameter[] reals;
        public StringParameter[] StringParameters { get { return strings; } set { strings = value; Late(value); } }
        public IntParameter[] IntParameters { get { return ints; } set { ints = value; Late(value); } }
        public RealParameter[] RealParameters { get { return reals; } set { reals = value; Late(value); } }

        /// <summary>Parameters given once the dialog loaded its settings are loaded into their controls then.</summary>
        void Late(Parameter[] ps)
        {
            var form = container as BaseForm;
            if (form != null && form.Initialized && ps != null)
                foreach (Parameter p in ps.Where(p => p.BuddyControl is IParam)) Load(p, false);
        }
        public GSColorParameter[] GSColorParameters { get; set; }

        /// <summary>The dialog; a BaseForm loads its INI components in InitializeForm.</summary>
        public ContainerControl ContainerControl
        {
            get { return container; }
            set
            {
                container = value;
                var form = value as BaseForm;
                if (form != null && !form.Inis.Contains(this)) form.Inis.Add(this);
            }
        }

        IEnumerable<Parameter> Parameters
        {
            get
            {
                return ((Parameter[])StringParameters ?? new Parameter[0]).Concat(IntParameters ?? new Parameter[0])
                    .Concat(RealParameters ?? new Parameter[0]).Concat(GSColorParameters ?? new Parameter[0]);
            }
        }

        IEnumerable<Parameter> Bound { get { return Parameters.Where(p => p.BuddyControl is IParam).ToList(); } }

        void Load(Parameter p, bool defaultIfDummy)
        {
            string v = Session.Get(GroupName, p.Name);
            if (string.IsNullOrWhiteSpace(v) || defaultIfDummy && p.IsDummy(v)) v = p.DefaultText;
            ((IParam)p.BuddyControl).Value = string.IsNullOrWhiteSpace(v) ? null : v;
        }

        /// <summary>Loads the settings into all buddy controls.</summary>
        public void RefreshControls() { foreach (Parameter p in Bound) Load(p, false); }

        public void RefreshControl(BaseControl control) { foreach (Parameter p in Bound.Where(p => p.BuddyControl == control)) Load(p, false); }

        public void SyncCurrentControlsToMatchDisk() { RefreshControls(); }

        /// <summary>As SyncCurrentControlsToMatchDisk, but a setting that holds a dummy gives the default.</summary>
        public void SyncCurrentControlsToMatchDiskUseDefaultIfValueIsDummy() { foreach (Parameter p in Bound) Load(p, true); }

        /// <summary>Writes the buddy controls' values to the settings.</summary>
        public void SyncDiskToMatchCurrentControls()
        {
            foreach (Parameter p in Bound) CSYS.SetString(GroupName, p.Name, ((IParam)p.BuddyControl).Value);
        }

        /// <summary>Names the parameter of a buddy control (a new string parameter if it has none).</summary>
        public void SetControlParameterName(BaseControl control, string name)
        {
            Parameter p = Parameters.FirstOrDefault(x => x.BuddyControl == control);
            if (p != null) { p.Name = name; return; }
            var list = (StringParameters ?? new StringParameter[0]).ToList();
            list.Add(new StringParameter { Name = name, BuddyControl = control, DefaultValue = "" });
            StringParameters = list.ToArray();
        }

        public int GetInt(string name) { return CSYS.iGetInt(GroupName, name); }

        public double GetReal(string name) { return CSYS.rGetReal(GroupName, name); }
    }

    /// <summary>A parameter of an INI component.</summary>
    public abstract class Parameter
    {
        public string Name { get; set; }
        public BaseControl BuddyControl { get; set; }
        public string HelpDescription { get; set; }
        internal abstract string DefaultText { get; }
        internal virtual bool IsDummy(string v) { return false; }
    }

    public class StringParameter : Parameter
    {
        public string DefaultValue { get; set; }
        internal override string DefaultText { get { return DefaultValue; } }
    }

    public class IntParameter : Parameter
    {
        public int DefaultValue { get; set; }
        internal override string DefaultText { get { return DefaultValue == CSYS.iDUMMY ? null : DefaultValue.ToString(CultureInfo.InvariantCulture); } }
        internal override bool IsDummy(string v) { return CVV.IsDummy(CVV.ParseReal(v)); }
    }

    public class RealParameter : Parameter
    {
        public double DefaultValue { get; set; }
        internal override string DefaultText { get { return CVV.IsDummy(DefaultValue) ? null : Session.Format(DefaultValue); } }
        internal override bool IsDummy(string v) { return CVV.IsDummy(CVV.ParseReal(v)); }
    }

    public class GSColorParameter : Parameter
    {
        internal override string DefaultText { get { return null; } }
    }
}
