// Stand-in for the NotificationsExtensions library, which no registry here serves: it builds the
// tile XML that Windows reads.
using System.Xml.Linq;
using Windows.UI.Notifications;

namespace NotificationsExtensions.TileContent
{
    public static class TileContentFactory
    {
        public static TileTextContent CreateTileWideText09() => new TileTextContent("TileWideText09");

        public static TileTextContent CreateTileSquareText02() => new TileTextContent("TileSquareText02");
    }

    public sealed class TileText
    {
        public string Text { get; set; }
    }

    public sealed class TileTextContent(string template)
    {
        public TileText TextHeading { get; } = new TileText();
        public TileText TextBodyWrap { get; } = new TileText();
        public TileTextContent SquareContent { get; set; }

        public TileNotification CreateNotification() =>
            new TileNotification(new XElement("tile", new XElement("visual", Binding(), SquareContent?.Binding())));

        private XElement Binding() => new XElement("binding", new XAttribute("template", template),
            new XElement("text", new XAttribute("id", 1), TextHeading.Text),
            new XElement("text", new XAttribute("id", 2), TextBodyWrap.Text));
    }
}
