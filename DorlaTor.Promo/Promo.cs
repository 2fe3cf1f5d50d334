/*
 * Models one promo banner and turns it into, or reads it from, a Promo XML element. The fields are
 * held as attributes and the text as CDATA content. Target derives the action for a tap from the
 * stored fields. FromXml starts from a default Promo and fills one field for each attribute that
 * is present. Reading stops at the first value that fails to parse and keeps the fields already
 * set.
 */
using System;
using System.Xml.Linq;

namespace DorlaTor.Promo
{
    /// <summary>
    /// The action a banner tap leads to, as chosen by Promo.Target.
    /// </summary>
    public enum Targets
    {
        App,
        Web,
        AppToRate
    }

    public class Promo
    {
        private const string IdAtt = "Id";
        private const string TextAtt = "Text";
        private const string ImageUrlAtt = "ImageUrl";
        private const string TargetUrlAtt = "TargetUrl";
        private const string TargetMarketplaceAppAtt = "TargetMarketplaceApp";
        private const string TargetMarketplaceAppToRateAtt = "TargetMarketplaceAppToRate";
        private const string LastDownloadTimeAtt = "LastDownloadTime";
        private const string IsVisibleAtt = "IsVisible";

        public Guid Id { get; set; }
        public string Text { get; set; }
        public string ImageUrl { get; set; }
        public string TargetUrl { get; set; }
        public string TargetMarketplaceApp { get; set; }
        public bool TargetMarketplaceAppToRate { get; set; }
        public DateTime LastDownloadTime { get; set; }
        public bool IsVisible { get; set; }

        public Targets Target
        {
            get
            {
                // TargetMarketplaceAppToRate takes precedence over a URL: with it true and
                // TargetUrl set, the result is still AppToRate. App is the fallback when neither
                // is set, even if TargetMarketplaceApp is null.
                Targets target = Targets.App;
                if (TargetMarketplaceAppToRate)
                {
                    target = Targets.AppToRate;
                }
                else if (!String.IsNullOrEmpty(TargetUrl))
                {
                    target = Targets.Web;
                }
                return target;
            }
        }

        /// <summary>
        /// Counterpart of FromXml; the attribute names must match so a saved promo reads back the
        /// same. A null value writes no attribute, which FromXml reads back as null.
        /// </summary>
        public XElement ToXml()
        {
            // The booleans and the date are written with ToString, and FromXml reads them back
            // with Boolean.Parse and DateTime.Parse, both using the current culture.
            return new XElement("Promo",
                new XAttribute(IdAtt, Id.ToString()),
                ImageUrl == null ? null : new XAttribute(ImageUrlAtt, ImageUrl),
                TargetUrl == null ? null : new XAttribute(TargetUrlAtt, TargetUrl),
                TargetMarketplaceApp == null ? null : new XAttribute(TargetMarketplaceAppAtt, TargetMarketplaceApp),
                new XAttribute(TargetMarketplaceAppToRateAtt, TargetMarketplaceAppToRate.ToString()),
                new XAttribute(LastDownloadTimeAtt, LastDownloadTime.ToString()),
                new XAttribute(IsVisibleAtt, IsVisible.ToString()),
                new XCData(Text ?? String.Empty));
        }

        public static Promo FromXml(XElement xml)
        {
            // Absent attributes keep the defaults: Guid.Empty, null strings, false, and
            // DateTime.MinValue.
            Promo promo = new Promo();
            try
            {
                if (xml.Attribute(IdAtt) != null)
                {
                    promo.Id = new Guid(xml.Attribute(IdAtt).Value);
                }
                if (xml.Attribute(ImageUrlAtt) != null)
                {
                    promo.ImageUrl = xml.Attribute(ImageUrlAtt).Value;
                }
                if (xml.Attribute(TargetUrlAtt) != null)
                {
                    promo.TargetUrl = xml.Attribute(TargetUrlAtt).Value;
                }
                if (xml.Attribute(TargetMarketplaceAppAtt) != null)
                {
                    promo.TargetMarketplaceApp = xml.Attribute(TargetMarketplaceAppAtt).Value;
                }
                if (xml.Attribute(TargetMarketplaceAppToRateAtt) != null)
                {
                    // Boolean.Parse throws on anything but "True" or "False" in any case. The
                    // catch then leaves every later field at its default.
                    promo.TargetMarketplaceAppToRate = Boolean.Parse(xml.Attribute(TargetMarketplaceAppToRateAtt).Value);
                }
                if (xml.Attribute(LastDownloadTimeAtt) != null)
                {
                    promo.LastDownloadTime = DateTime.Parse(xml.Attribute(LastDownloadTimeAtt).Value);
                }
                if (xml.Attribute(IsVisibleAtt) != null)
                {
                    promo.IsVisible = Boolean.Parse(xml.Attribute(IsVisibleAtt).Value);
                }
                // Value joins all text content of the element, which here is the CDATA text
                // written by ToXml.
                promo.Text = xml.Value;
            }
            catch (Exception)
            {

            }
            return promo;
        }
    }
}
