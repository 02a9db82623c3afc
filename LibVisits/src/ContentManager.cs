/*
 * Loads and caches two kinds of bundled content for the asset provider's language. The first is
 * centre pages, read from the HTML files in the "centres" folder and grouped by the first letter
 * of their short title. The second is a tree of visitor-info groups and topics, read recursively
 * from XML index files starting at info/index.xml. Both caches are built lazily on first use and
 * are dropped when LanguageCode changes, so the content is reloaded for the new language.
 * BaseUrlForGroup and CreateMergedTopic turn a group of topics into one HTML string plus a base
 * location for its relative links.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LibCore;

namespace LibVisits
{
    public class ContentManager
    {
        /// <summary>
        /// Each constructor call sets this, so it refers to the most recently created manager.
        /// </summary>
        static public ContentManager Instance;

        readonly IAssetProvider _assetProvider;

        /// <summary>
        /// This field and the groups array are filled together by LoadCentres. A null value means
        /// the centres are not loaded yet or were cleared by a language change.
        /// </summary>
        List<CentreInfo> _allCentres;
        CentreGroup[] _allCentreGroups;

        /// <summary>
        /// Maps asset paths to both groups and topics. It stays null until LoadVisitorInfo runs.
        /// </summary>
        Dictionary<string, VisitorInfoBase> _visitorInfos;

        public ContentManager(IAssetProvider assetProvider)
        {
            _assetProvider = assetProvider;
            Instance = this;
        }

        public string LanguageCode
        {
            get { return _assetProvider.LanguageCode; }
            set
            {
                // Setting the same code does nothing, so the caches are kept.
                if (_assetProvider.LanguageCode == value)
                    return;

                _assetProvider.LanguageCode = value;

                // Dropping all three caches makes the next lookup reload them from the new
                // language's assets.
                _allCentres = null;
                _allCentreGroups = null;
                _visitorInfos = null;
            }
        }

        public IAssetProvider AssetProvider
        {
            get
            {
                return _assetProvider;
            }
        }

        public List<CentreInfo> AllCentres
        {
            get
            {
                LoadCentres();
                return _allCentres;
            }
        }

        /// <summary>
        /// Returns a flat display list in which each group header is followed by its centres. With
        /// no filter, every group and every centre is included. With a filter, a centre is kept
        /// when its Title contains the filter, ignoring case, and its group is added once, just
        /// before its first match, so groups with no match are left out. For example, filter "ab"
        /// against group "A" holding "Abbey" and "Avon" gives [A, Abbey].
        /// </summary>
        public List<CentreBase> GetCentres(string filter)
        {
            LoadCentres();

            List<CentreBase> ret = new List<CentreBase>();
            if (string.IsNullOrEmpty(filter) == true)
            {
                foreach (var centreGroup in _allCentreGroups)
                {
                    ret.Add(centreGroup);
                    foreach (var centre in centreGroup.Centres)
                    {
                        ret.Add(centre);
                    }
                }
            }
            else
            {
                foreach (var centreGroup in _allCentreGroups)
                {
                    bool hasItems = false;
                    foreach (var centre in centreGroup.Centres)
                    {
                        if (centre.Title.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                        {
                            if (hasItems == false)
                            {
                                ret.Add(centreGroup);
                                hasItems = true;
                            }

                            ret.Add(centre);
                        }
                    }
                }
            }

            return ret;
        }

        public CentreInfo GetCentre(string htmlFile)
        {
            LoadCentres();

            // Returns null when no centre matches, and throws if two centres share the same file
            // name.
            return _allCentres.SingleOrDefault(x => x.HtmlFile == htmlFile);
        }

        /// <summary>
        /// Each centre page must be well-formed XML with a title and with shortTitle, longitude and
        /// latitude meta tags that carry content attributes; if any of these is missing, this
        /// method throws.
        /// </summary>
        CentreInfo LoadCentre(string htmlFile)
        {
            Stream stream = _assetProvider.OpenStream("centres/" + htmlFile);
            XmlDocument doc;
            try
            {
                doc = new XmlDocument();
                // With no resolver, DTDs and external entities named in the page are not fetched.
                doc.XmlResolver = null;
                doc.Load(stream);
            }
            finally
            {
                // The stream is closed even when parsing fails, before any field is read.
                stream.Dispose();
            }

            CentreInfo ret = new CentreInfo();
            ret.HtmlFile = htmlFile;
            ret.Title = doc.SelectSingleNode("/html/head/title").InnerText;
            ret.ShortTitle = doc.SelectSingleNode("/html/head/meta[@name='shortTitle']").Attributes["content"].Value;
            var sLongitude = doc.SelectSingleNode("/html/head/meta[@name='longitude']").Attributes["content"].Value;
            var sLatitude = doc.SelectSingleNode("/html/head/meta[@name='latitude']").Attributes["content"].Value;
            // The invariant culture makes "51.5" parse the same way whatever the device's culture
            // is.
            ret.Longitude = double.Parse(sLongitude, System.Globalization.CultureInfo.InvariantCulture);
            ret.Latitude = double.Parse(sLatitude, System.Globalization.CultureInfo.InvariantCulture);

            return ret;
        }

        void LoadCentres()
        {
            // The groups are set last, so a load that failed part way is done again.
            if (_allCentreGroups != null)
                return;

            _allCentres = new List<CentreInfo>();
            var assets = _assetProvider.GetAssetsInFolder("centres");
            foreach (var asset in assets)
            {
                // Only .html assets are centre pages; other files in the folder are skipped.
                if (asset.EndsWith(".html") == false)
                    continue;

                _allCentres.Add(LoadCentre(asset));
            }

            // Group by first letter
            {
                var dict = new Dictionary<string, CentreGroup>();

                foreach (var centre in _allCentres)
                {
                    // The group key comes from ShortTitle, upper-cased, so "bath" and "Bristol"
                    // share group "B". ShortTitle must not be empty, or Substring throws.
                    var firstChar = centre.ShortTitle.Substring(0, 1).ToUpper();

                    CentreGroup centreGroup;
                    if (dict.TryGetValue(firstChar, out centreGroup) == false)
                    {
                        centreGroup = new CentreGroup() { Title = firstChar };
                        dict.Add(firstChar, centreGroup);
                    }

                    centreGroup.Centres.Add(centre);
                }

                // Sort the centres within each group by title
                foreach (var pair in dict)
                {
                    // Centres are ordered by their full Title, even though they were grouped by
                    // ShortTitle.
                    pair.Value.Centres.Sort(delegate (CentreInfo a, CentreInfo b)
                    {
                        return string.Compare(a.Title, b.Title);
                    });
                }

                // and then the groups by first letter
                _allCentreGroups = dict.Values.ToArray();
                // The groups are then ordered by their letter title, which gives GetCentres its
                // A-to-Z order.
                Array.Sort(_allCentreGroups, delegate (CentreGroup a, CentreGroup b)
                {
                    return string.Compare(a.Title, b.Title);
                });
            }
        }

        /// <summary>
        /// Index paths are stored starting at "info/", so a path with a prefix is cut to start
        /// there: "en/info/a.html" becomes "info/a.html". A path that begins with "/info/" gives
        /// index 0 and is left as it is. Unknown paths return null.
        /// </summary>
        public VisitorInfoBase GetVisitorInfo(string assetName)
        {
            LoadVisitorInfo();

            int iStripStart = assetName.IndexOf("/info/");
            if (iStripStart > 0)
            {
                assetName = assetName.Substring(iStripStart + 1);
            }

            VisitorInfoBase ret;
            if (_visitorInfos.TryGetValue(assetName, out ret) == true)
                return ret;

            return null;
        }

        public string BaseUrlForGroup(VisitorInfoGroup group)
        {
            // The first child must be a topic, and its folder becomes the base for relative links
            // in the merged page.
            var topic = group.Children[0] as VisitorInfoTopic;
            var path = topic.AssetName;
            var i = path.LastIndexOf('/');
            return string.Format("file:///android_asset/{0}/{1}", _assetProvider.LanguageCode, path.Substring(0, i + 1));
        }

        /// <summary>
        /// Every child must be a topic, or the cast in the loop throws. The first topic's document
        /// is kept whole, and the body contents of each later topic are appended to the end of its
        /// body in child order.
        /// </summary>
        public string CreateMergedTopic(VisitorInfoGroup group)
        {
            XmlDocument doc = null;
            XmlElement docTarget = null;
            foreach (VisitorInfoTopic child in group.Children)
            {
                var docChild = new XmlDocument();
                docChild.XmlResolver = null;
                using (var stream = _assetProvider.OpenStream(child.AssetName))
                    docChild.Load(stream);

                var docChildTarget = (XmlElement)docChild.SelectSingleNode("/html/body");

                if (doc == null)
                {
                    doc = docChild;
                    docTarget = docChildTarget;
                    continue;
                }

                // ImportNode deep-copies each node into the first document, so the child
                // document's node list stays unchanged while it is read.
                foreach (XmlNode n in docChildTarget.ChildNodes)
                    docTarget.AppendChild(doc.ImportNode(n, true));
            }

            using (StringWriter sw = new StringWriter())
            using (var writer = XmlWriter.Create(sw))
            {
                doc.WriteTo(writer);
                writer.Flush();

                // In the merged output, links to banned.html become an in-page anchor.
                sw.GetStringBuilder().Replace("banned.html", "#banned");

                return sw.GetStringBuilder().ToString();
            }
        }

        void LoadVisitorInfo()
        {
            if (_visitorInfos != null)
                return;

            _visitorInfos = new Dictionary<string, VisitorInfoBase>();

            // Recursing from the root index fills the whole map in one pass.
            LoadVisitorInfoGroup("info/index.xml");
        }

        /// <summary>
        /// Loads one index file and, through recursion, every index it links to. The group is
        /// registered before its entries, so the map holds groups as well as topics. If the same
        /// path is loaded twice, Dictionary.Add throws.
        /// </summary>
        VisitorInfoGroup LoadVisitorInfoGroup(string asset)
        {
            int slashIndex = asset.LastIndexOf("/");
            // The trailing slash is kept: "info/index.xml" gives "info/", which is used to resolve
            // relative hrefs.
            string assetFolder = asset.Substring(0, slashIndex + 1);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            using (var stream = _assetProvider.OpenStream(asset))
                doc.Load(stream);

            VisitorInfoGroup ret = new VisitorInfoGroup() { AssetName = asset };
            _visitorInfos.Add(asset, ret);

            var nodes = doc.SelectNodes("index/entry");
            foreach (XmlElement node in nodes)
            {
                string title = node.Attributes["title"].Value;
                string href = node.Attributes["href"].Value;
                // An entry pointing at another .xml index becomes a nested group titled by this
                // entry; the root group is given no title.
                if (href.EndsWith(".xml"))
                {
                    var childGroup = LoadVisitorInfoGroup(assetFolder + href);
                    childGroup.Title = title;
                    ret.Children.Add(childGroup);
                }
                else
                {
                    var topicInfo = new VisitorInfoTopic() { Title = title };
                    // Hrefs that contain a scheme separator are absolute and are kept as given.
                    if (href.IndexOf("://") >= 0)
                        topicInfo.AssetName = href;
                    else
                        topicInfo.AssetName = assetFolder + href;
                    ret.Children.Add(topicInfo);

                    _visitorInfos.Add(topicInfo.AssetName, topicInfo);
                }
            }

            return ret;
        }
    }
}
