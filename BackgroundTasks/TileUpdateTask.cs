/*
 * Refreshes the app's live tile from an RSS feed as a background task. Run fetches the feed
 * through the shared RssReaderViewModel instance and calls UpdateTile only when the fetch reports
 * changed data. UpdateTile then reads that instance's CurrentFeed.
 */
using BackgroundLiveTileSample.CL;
using NotificationsExtensions.TileContent;
using System;
using System.Linq;
using Windows.ApplicationModel.Background;
using Windows.UI.Notifications;

namespace BackgroundLiveTileSample.BackgroundTasks
{
    public sealed class TileUpdateTask : IBackgroundTask
    {
        // FEED_URI points the task at another feed, such as one served on this machine.
        private static readonly string feedUri = Environment.GetEnvironmentVariable("FEED_URI") ??
            "http://web2.ruliweb.daum.net/daum/rss.htm?bbs=1&id=547&bbsId=G007&c1=6&c2=5";
        private BackgroundTaskDeferral _deferral = null;

        RssReaderViewModel RssReader;

        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            // The deferral keeps the task alive across the awaited fetch until Complete is called.
            _deferral = taskInstance.GetDeferral();

            RssReader = RssReaderViewModel.Instance;
            bool isDataChanged = await RssReader.GetFeed(new Uri(feedUri));

            if (isDataChanged)
                UpdateTile();

            _deferral.Complete();
        }

        public void UpdateTile()
        {
            // Enabling the queue lets the successive Update calls below rotate on the tile instead
            // of each replacing the last.
            TileUpdateManager.CreateTileUpdaterForApplication().EnableNotificationQueue(true);

            // Sends at most five notifications, one per item; a feed with fewer items sends fewer,
            // and an empty feed sends none.
            foreach (var item in RssReader.CurrentFeed.Items.Take(5))
            {
                var tileContent = TileContentFactory.CreateTileWideText09();
                tileContent.TextHeading.Text = item.Title.Text;
                tileContent.TextBodyWrap.Text = item.Summary.Text;

                // update square if smaller tiles are used
                var tileContentSmall = TileContentFactory.CreateTileSquareText02();
                tileContentSmall.TextHeading.Text = item.Title.Text;
                tileContentSmall.TextBodyWrap.Text = item.Summary.Text;
                // Attaching the square content lets one notification serve both the wide and
                // square tile sizes.
                tileContent.SquareContent = tileContentSmall;

                TileNotification tileNotification = tileContent.CreateNotification();
                TileUpdateManager.CreateTileUpdaterForApplication().Update(tileNotification);
            }
        }
    }
}
