#:project ../BackgroundLiveTileSample.csproj
// Plays Windows' part: runs the task once, waits until it is done, then prints what the tile shows.
using System;
using System.Xml.Linq;
using BackgroundLiveTileSample.BackgroundTasks;
using Windows.ApplicationModel.Background;
using Windows.UI.Notifications;

var taskInstance = new BackgroundTaskInstance();
new TileUpdateTask().Run(taskInstance);
await taskInstance.Deferral.Completed;

foreach (var notification in TileUpdateManager.CreateTileUpdaterForApplication().Notifications)
{
    Console.WriteLine(notification.Content.ToString(SaveOptions.DisableFormatting));
}
