/*
 * Tests the background tile task end to end against a local HTTP listener that serves an RSS feed
 * built from letters. Run writes the feed into a static field, plays the host by waiting on the
 * deferral, and then reads back the application's single tile updater. That updater and the feed
 * view model are both static, so the three runs in the test share state and must happen in this
 * order.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using BackgroundLiveTileSample.BackgroundTasks;
using Windows.ApplicationModel.Background;
using Windows.UI.Notifications;
using Xunit;

namespace BackgroundLiveTileSample.Tests
{
    public class TileUpdateTaskTests
    {
        private static string _feed;

        // Plays the host on a feed of one entry a letter, and returns what the tile then shows.
        private static async Task<TileNotification[]> Run(string titles)
        {
            // Each letter becomes one item, so for "XY" the title X gets the description "X body".
            _feed = "<rss version=\"2.0\"><channel>" + string.Concat(titles.Select(t =>
                $"<item><title>{t}</title><description>{t} body</description></item>")) + "</channel></rss>";
            var taskInstance = new BackgroundTaskInstance();
            new TileUpdateTask().Run(taskInstance);
            await taskInstance.Deferral.Completed;
            return TileUpdateManager.CreateTileUpdaterForApplication().Notifications.ToArray();
        }

        private static void AssertShows(string titles, TileNotification[] tile)
        {
            // Title A expects "TileWideText09:AA body,TileSquareText02:AA body", because b.Value
            // joins a binding's heading and body texts.
            Assert.Equal(titles.Select(t => $"TileWideText09:{t}{t} body,TileSquareText02:{t}{t} body"),
                tile.Select(n => string.Join(",", n.Content.Descendants("binding")
                    .Select(b => b.Attribute("template").Value + ":" + b.Value))));
        }

        [Fact]
        public async Task RunShowsFirstFiveEntriesOnlyWhenFeedChanged()
        {
            using var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8765/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                // Every request gets whatever _feed holds at that moment, so each run sees the
                // feed that the latest Run wrote.
                while (true)
                {
                    var response = (await listener.GetContextAsync()).Response;
                    response.Close(Encoding.UTF8.GetBytes(_feed), false);
                }
            });
            Environment.SetEnvironmentVariable("FEED_URI", "http://127.0.0.1:8765/");

            var tile = await Run("ABCDEF");
            AssertShows("ABCDE", tile);

            // An unchanged feed leaves the same notifications on the tile.
            Assert.Equal(tile, await Run("ABCDEF"));

            // The queue keeps five: the two new entries push out the two oldest.
            AssertShows("CDEXY", await Run("XY"));
        }
    }
}
