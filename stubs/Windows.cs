// Stand-in for Windows' background-task host and the Start screen's live tile, which can't run here.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Windows.ApplicationModel.Background
{
    public interface IBackgroundTask
    {
        void Run(IBackgroundTaskInstance taskInstance);
    }

    public interface IBackgroundTaskInstance
    {
        BackgroundTaskDeferral GetDeferral();
    }

    public sealed class BackgroundTaskInstance : IBackgroundTaskInstance
    {
        public BackgroundTaskDeferral Deferral { get; } = new BackgroundTaskDeferral();

        public BackgroundTaskDeferral GetDeferral() => Deferral;
    }

    public sealed class BackgroundTaskDeferral
    {
        private readonly TaskCompletionSource _completed = new TaskCompletionSource();

        // The host waits on this before it ends the task's process.
        public Task Completed => _completed.Task;

        public void Complete() => _completed.SetResult();
    }
}

namespace Windows.UI.Notifications
{
    public sealed record TileNotification(XElement Content);

    public static class TileUpdateManager
    {
        // The app has one tile, and every updater acts on it.
        private static readonly TileUpdater Tile = new TileUpdater();

        public static TileUpdater CreateTileUpdaterForApplication() => Tile;
    }

    public sealed class TileUpdater
    {
        private bool _queue;

        // What the tile shows: the last five notifications with the queue on, else the last one.
        public List<TileNotification> Notifications { get; } = new List<TileNotification>();

        public void EnableNotificationQueue(bool enable) => _queue = enable;

        public void Update(TileNotification notification)
        {
            Notifications.Add(notification);
            Notifications.RemoveRange(0, Math.Max(0, Notifications.Count - (_queue ? 5 : 1)));
        }
    }
}
