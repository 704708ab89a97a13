using System;
using System.Collections.Generic;

namespace Qualemex
{
    //-------------------------------------------------------------------------
    //------------------Propeties of update info class-------------------------
    public class UpdateInfo
    {
        private Version version;
        /// <summary>
        /// With the parameterless constructor this stays DateTime.MinValue.
        /// </summary>
        private DateTime releaseDate;
        private string location;
        private ReleaseNotesCollection releaseNotes;

        /// <summary>
        /// Leaves version, location and release notes null until the setters assign them.
        /// </summary>
        public UpdateInfo()
        {
        }

        //-----------Constructor which extracts the componenets----------------
        public UpdateInfo(Version version, DateTime releaseDate,
                                                string location, ReleaseNotesCollection releaseNotes)
        {
            this.version = version;
            this.releaseDate = releaseDate;
            this.location = location;
            // Holds the caller's collection by reference, so later changes to it show here.
            this.releaseNotes = releaseNotes;
        }

        //-------------------------------------version
        public Version Version
        {
            get { return version; }
            set { version = value; }
        }
        //-------------------------------------release date
        public DateTime ReleaseDate
        {
            get { return releaseDate; }
            set { releaseDate = value; }
        }
        //-------------------------------------location
        public string Location
        {
            get { return location; }
            set { location = value; }
        }
        //-------------------------------------release notes
        public ReleaseNotesCollection ReleaseNotes
        {
            get { return releaseNotes; }
            set { releaseNotes = value; }
        }
    }

    // release note texts of one language, keyed by version
    public class ReleaseNote : Dictionary<Version, string>
    {
    }

    /// <summary>
    /// The outer key is a string, and each value maps a version to one note text.
    /// </summary>
    public class ReleaseNotesCollection : Dictionary<string, ReleaseNote>
    {
    }
}
