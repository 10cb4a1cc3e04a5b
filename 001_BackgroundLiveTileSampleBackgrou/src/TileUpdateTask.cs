/*
 * Runs as a background task that fetches an RSS feed through the shared RssReaderViewModel and,
 * only when the fetch reports success, pushes up to five feed items to the app's live tile. Run
 * holds a deferral across the awaited fetch and tile update.
 */
using BackgroundLiveTileSample.CL;
using Windows.ApplicationModel.Background;
using Windows.UI.Notifications;
using BackgroundLiveTileSample.BackgroundTasks;
using NotificationsExtensions;
using NotificationsExtensions.TileContent;
using System;
using System.Linq;
namespace BackgroundLiveTileSample.BackgroundTasks
{
    public sealed class TileUpdateTask : IBackgroundTask
    {
        private BackgroundTaskDeferral _deferral = null;
        public async void Run(IBackgroundTaskInstance taskInstance)
        {
            // The deferral keeps the task alive past the first await, because Run is async void
            // and returns to the system as soon as it awaits.
            _deferral = taskInstance.GetDeferral();
            RssReader = RssReaderViewModel.Instance;

            if (await RssReader.GetFeed(new Uri(feedUri)))
                UpdateTile();

            _deferral.Complete();
        }

            //this is the actual method that creates and updates the tile
        public void UpdateTile()
        {
            // Enabling the queue lets these notifications rotate on the tile instead of each
            // Update replacing the last one.
            TileUpdateManager.CreateTileUpdaterForApplication().EnableNotificationQueue(true);
            foreach (var item in RssReader.CurrentFeed.Items.Take(5))
            {
                var wideTile = TileContentFactory.CreateTileWideText09();
                wideTile.TextHeading.Text = item.Title.Text;

                wideTile.TextBodyWrap.Text = item.Summary.Text;

                var squareTile = TileContentFactory.CreateTileSquareText02();
                squareTile.TextHeading.Text = item.Title.Text;
                squareTile.TextBodyWrap.Text = item.Summary.Text;

                // Attaching the square content lets one notification serve both the wide and the
                // square tile sizes.
                wideTile.SquareContent = squareTile;

                var tileNotification = wideTile.CreateNotification();
                TileUpdateManager.CreateTileUpdaterForApplication().Update(tileNotification);
            }
        }

        private const string feedUri = "http://web2.ruliweb.daum.net/daum/rss.htm?bbs=1&id=547&bbsId=G007&c1=6&c2=5";
        BackgroundLiveTileSample.CL.RssReaderViewModel RssReader;
    }
}
