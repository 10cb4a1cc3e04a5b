using System;
using System.Linq;
using System.Net.Http;
using System.ServiceModel.Syndication;
using System.Threading.Tasks;
using System.Xml;

namespace BackgroundLiveTileSample.CL
{
    public class RssReaderViewModel
    {
        private static readonly HttpClient Client = new HttpClient();

        public static RssReaderViewModel Instance { get; } = new RssReaderViewModel();

        public SyndicationFeed CurrentFeed { get; private set; }

        // Downloads and keeps the feed; true when its entries differ from the ones held before.
        public async Task<bool> GetFeed(Uri feedUri)
        {
            using var reader = XmlReader.Create(await Client.GetStreamAsync(feedUri));
            var feed = SyndicationFeed.Load(reader);
            // RSS 2.0's description is read into Content, leaving Summary null.
            foreach (var item in feed.Items.Where(i => i.Summary == null))
            {
                item.Summary = item.Content as TextSyndicationContent;
            }
            bool changed = CurrentFeed == null || Entries(feed) != Entries(CurrentFeed);
            CurrentFeed = feed;
            return changed;
        }

        private static string Entries(SyndicationFeed feed)
        {
            return string.Join("\n", feed.Items.Select(i => i.Title.Text + "\n" + i.Summary.Text));
        }
    }
}
