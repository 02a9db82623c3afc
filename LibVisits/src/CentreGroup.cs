/*
 * Data types for centres: a centre holds its page file name, titles and coordinates, and a group
 * holds a list of centres under one shared title.
 */
using System;
using System.Collections.Generic;

namespace LibVisits
{
    public class CentreGroup : CentreBase
    {
        public List<CentreInfo> Centres = new List<CentreInfo>();
    }

    public class CentreBase
    {
        public string Title { get; set; }
    }

    public class CentreInfo : CentreBase
    {
        public string ShortTitle { get; set; }
        public Double Longitude { get; set; }
        public Double Latitude { get; set; }
        public string HtmlFile { get; set; }
    }
}
