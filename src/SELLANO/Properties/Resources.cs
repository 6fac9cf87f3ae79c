namespace Ixritra.GX.CS.SELLANO.Properties
{
    /// <summary>
    /// The assembly's resources: message texts, setting names and the button image of the dialogs.
    /// </summary>
    internal static class Resources
    {
        /// <summary>Shown when no Access database is set up for the project (UCESETUP.DIDDB).</summary>
        internal static string NoAccessDbExist
        {
            get { return "No Access database is defined for this project. Set it up first."; }
        }

        /// <summary>{0} the channel, {1} the database ("target"), {2} the type it must have.</summary>
        internal static string CHAN_WRONG_TYPE
        {
            get { return "Channel \"{0}\" exists in the {1} database but is not of type {2}."; }
        }

        internal static string NO_SELECTED_LINES
        {
            get { return "There are no selected lines in the database."; }
        }

        /// <summary>The setting, in the VSP group, that holds the design parameters.</summary>
        internal static string VspDesignGXParameterName
        {
            get { return "DESIGNPARAMETERS"; }
        }

        /// <summary>The file a settings group is saved to while another GX runs; {0} the group.</summary>
        internal static string PARAMETERS_FILE_NAME
        {
            get { return "_{0}_params.txt"; }
        }

        /// <summary>The image on the calculate buttons of the edit controls: a blank placeholder.</summary>
        internal static System.Drawing.Bitmap calculator
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }
    }
}
