// Issue 4: the catalogue fetch, the download of a package, and the rules of a picture set.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DLC;
using DLC.Downloader;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests start the game with Game.StartMenu, which fetches the catalogue from the server named
/// by PUZZLES_SERVER_URL. WithServer points that variable at a temporary folder instead, and
/// Catalogue skips the game entirely by parsing the list file straight into Content.
/// </summary>
public class CatalogueTests
{
    /// <summary>
    /// Prefix of the store sections in the menu hierarchy; tests append "StoreSection
    /// &lt;section&gt;/Items/Package &lt;alias&gt;" to reach one tile for Find or Click.
    /// </summary>
    const string Tiles = "UI Root/UI Manager/Package List/All Packages/Regular Packages/Sections/";
    static readonly string Served = Path.GetFullPath(Path.Combine(Here(), "../../../stubs/content-server/www"));
    /// <summary>
    /// The catalogue's file name, both in Served and in the folder WithServer builds, so the two
    /// serve the same list.
    /// </summary>
    static readonly string ListName = "packages.droid.kids.v7.json";

    [Fact]
    public void AFetchFillsAndSavesTheCatalogueAndTheNextStartLoadsItBack()
    {
        // The culture is swapped around the whole fetch, save and load, so that the dates written
        // to Content_v2.xml and read back go through de-DE; the finally restores it because
        // CurrentCulture stays set on the thread for later tests.
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // where "/" in a date format writes "."
        try { FetchSaveAndLoad(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    static void FetchSaveAndLoad()
    {
        Game.StartMenu();
        var c = Content.Instance;
        // Keys are sorted so the check does not depend on dictionary order.
        Assert.Equal(new[] { "animals", "classics", "nature", "oldtown" }, c.PictureSets.Keys.OrderBy(k => k));
        // Nine counts are checked in one comparison, in this order: sections, banners, trading
        // items, bundles, offers, cover ribbons, sound tracks, string sets, networks.
        Assert.Equal(new[] { 3, 2, 4, 1, 2, 1, 2, 1, 2 }, new[] { c.StoreSections.Count, c.StoreBanners.Count, c.TradingItems.Count,
            c.StoreBundles.Count, c.StoreOffers.Count, c.StoreCoverRibbons.Count, c.SoundTracks.Count, c.StringSetsStorage.Count, c.Networks.Count });
        // RunUntil steps the engine until every condition holds or its time runs out; classics has
        // to reach AVAILABLE with no click, which is the autoload named in the message.
        Assert.True(Game.RunUntil(() => Content.Regular.Values.All(set => set.isCoverAvailable)
            && File.Exists(Path.Combine(Game.DataDir, "Banners/bundle.png")) && Content.HasSetStatus("classics", PictureSetStatus.AVAILABLE)), "covers, banners, autoload");

        // The next start, with the server out of reach, builds the menu from Content_v2.xml alone.
        var saved = File.ReadAllText(Path.Combine(Game.DataDir, "Content_v2.xml"));
        // With a null list the folder holds no catalogue file, so the game cannot fetch one. Fresh
        // wipes DataDir, which is why the saved text is written back only after it.
        WithServer(null, dir =>
        {
            Game.Fresh();
            File.WriteAllText(Path.Combine(Game.DataDir, "Content_v2.xml"), saved);
            Application.LoadLevel(Scenes.Loader);
            Assert.True(Game.RunUntil(() => UnityEngine.Object.FindObjectsOfType<PackageBehavior>().Any(t => t.name == "Package oldtown")), "menu from the file");
        });
        // These checks run after WithServer has restored the variable, yet they read the Content
        // that was built from the file alone.
        var animals = Content.GetPictureSet("animals");
        // Of the four animals pictures, only the first is strictly free.
        Assert.Equal(new[] { true, false, false, false }, animals.Pictures.Select(p => p.IsStrictlyFree));
        Assert.True(animals.HideLocked && animals.IsPaid);
        // Both end dates must still read with slashes under de-DE, so the saved dates must not
        // depend on the culture.
        Assert.Equal(("2099/12/31", "2020/01/31"), (Content.GetPictureSet("nature").VisibilityDateFrame.EndDateString, Content.GetPictureSet("oldtown").FreeDateFrame.EndDateString));
        Assert.Equal("A country road", Content.GetPictureByAliasAndIndex("classics", 1).Description);
    }

    [Fact]
    public void FocusFetchesAgainOnlyWhenExpiredTakingNewerEntriesAndDroppingUnlistedOnes()
    {
        Game.StartMenu();
        Assert.True(Game.RunUntil(() => Content.HasSetStatus("classics", PictureSetStatus.AVAILABLE)));
        // The served JSON is edited by exact text replacement: classics goes from version 1 to 2
        // under a new name, nature gets a new name at the same version, and oldtown's id becomes
        // "gone". If the spacing in the file changes, a pattern stops matching, that entry stays
        // as it was, and its check below fails.
        var list = File.ReadAllText(Path.Combine(Served, ListName))
            .Replace("\"version\": 1, \"package_id\": \"classics\", \"name\": \"Classics\"", "\"version\": 2, \"package_id\": \"classics\", \"name\": \"Classics II\"")
            .Replace("\"name\": \"Nature\"", "\"name\": \"Same version\"")
            .Replace("\"package_id\": \"oldtown\"", "\"package_id\": \"gone\"");
        WithServer(list, dir =>
        {
            // The catalogue was fetched moments ago, so focus must not fetch again; oldtown
            // therefore survives even though the new list no longer has it.
            EngineHost.ApplicationFocus(true);
            EngineHost.Run(20);
            Assert.True(Content.Regular.ContainsKey("oldtown"), "not expired: no fetch");

            // Backdating the last update makes the next focus fetch again. Once the new list
            // arrives, oldtown is dropped because it is no longer listed.
            ExpireAndFocus();
            Assert.True(Game.RunUntil(() => !Content.Regular.ContainsKey("oldtown")), "expired: fetched again");
        });
        var classics = Content.GetPictureSet("classics");
        // Version 2 is newer, so both the version and the name come from the new entry.
        Assert.Equal((2, "Classics II", PictureSetStatus.AVAILABLE), (classics.Version, classics.Name, classics.Status));
        // Nature's version did not change, so the renamed entry is ignored and the old name stays.
        Assert.Equal("Nature", Content.GetPictureSet("nature").Name);
        // The merged catalogue is saved as well, not only held in memory.
        Assert.Contains("Classics II", File.ReadAllText(Path.Combine(Game.DataDir, "Content_v2.xml")));
    }

    [Fact]
    public void TheDownloadButtonDownloadsAndUnpacksTheSetAndTheTileShowsItAvailable()
    {
        Game.StartMenu();
        Game.Click(Tiles + "StoreSection featured/Items/Package nature");
        Game.Click("UI Root/UI Manager/Preview Options/Download");
        var nature = Content.GetPictureSet("nature");
        // Click steps one frame, so the set is already DOWNLOADING right after the button, before
        // any bytes arrive.
        Assert.Equal(PictureSetStatus.DOWNLOADING, nature.Status);
        Assert.True(Game.RunUntil(() => nature.Status == PictureSetStatus.AVAILABLE));
        Assert.All(nature.Pictures, picture => Assert.True(File.Exists(picture.TexturePath)));
        // The tile's status component must follow the set's status, not only the set itself.
        Assert.Equal(PictureSetStatus.AVAILABLE, Game.Find(Tiles + "StoreSection featured/Items/Package nature").GetComponentInChildren<PackageStatusBehaviour>().packageStatus);
    }

    [Fact]
    public void AMissingArchiveIsDownloadedAgainAndAFailedDownloadIsRetried()
    {
        Game.StartMenu();
        var nature = Content.GetPictureSet("nature");
        // NOT_UNPACKED with no archive on disk is the state the focus fetch has to repair by
        // downloading the archive again.
        nature.Status = PictureSetStatus.NOT_UNPACKED; // its archive is not on disk
        // The folder holds the full list but an empty Textures/Packages, so the archive request
        // fails until a file is copied in.
        WithServer(File.ReadAllText(Path.Combine(Served, ListName)), dir =>
        {
            ExpireAndFocus();
            Assert.True(Game.RunUntil(() => nature.Status == PictureSetStatus.DOWNLOADING));
            EngineHost.Run(20); // the first try fails: the server has no archive yet
            Assert.Equal(PictureSetStatus.DOWNLOADING, nature.Status);

            File.Copy(Path.Combine(Served, "Textures/Packages/nature.zip"), Path.Combine(dir, "Textures/Packages/nature.zip"));
            // Advancing 61 seconds moves past the one-minute retry delay, so the next try finds
            // the archive that has just been copied in.
            EngineHost.Step(61f);
            Assert.True(Game.RunUntil(() => nature.Status == PictureSetStatus.AVAILABLE), "retried after a minute");
        });
    }

    [Fact]
    public void AfterTheLastFailedTryOrAFailedUnpackTheSetCanBeDownloadedAgain()
    {
        Game.StartMenu();
        var nature = Content.GetPictureSet("nature");
        WithServer(File.ReadAllText(Path.Combine(Served, ListName)), dir =>
        {
            UIManager.Instance.DownloadRequired("nature");
            // Each round jumps past the one-minute delay, runs a frame for the retry to start,
            // then waits up to 5 seconds for the downloader to free its slots. At most eight
            // rounds bound the wait, and the loop ends early once the status leaves DOWNLOADING.
            for (int i = 0; i < 8 && nature.Status == PictureSetStatus.DOWNLOADING; i++)
            {
                EngineHost.Step(61f); // a failed try is scheduled again after a minute
                EngineHost.Step();
                Game.RunUntil(() => MonoDownloader.Instance.ActiveSlots == 0, 5);
            }
            Assert.True(Game.RunUntil(() => nature.Status == PictureSetStatus.NOT_DOWNLOADED, 5), "six tries failed: " + nature.Status);

            // The download now succeeds, but the file is text, so unpacking fails. The status must
            // fall back to NOT_DOWNLOADED with no slot left busy.
            File.WriteAllText(Path.Combine(dir, "Textures/Packages/nature.zip"), "not a zip");
            UIManager.Instance.DownloadRequired("nature");
            Assert.True(Game.RunUntil(() => nature.Status == PictureSetStatus.NOT_DOWNLOADED && MonoDownloader.Instance.ActiveSlots == 0, 5), "unpack failed: " + nature.Status);

            // true overwrites the bad file with the real archive, so the third request downloads
            // and unpacks.
            File.Copy(Path.Combine(Served, "Textures/Packages/nature.zip"), Path.Combine(dir, "Textures/Packages/nature.zip"), true);
            UIManager.Instance.DownloadRequired("nature");
            Assert.True(Game.RunUntil(() => nature.Status == PictureSetStatus.AVAILABLE), "downloaded again");
        });
    }

    // A set's status: its files on disk (1 the archive, 2 all), else paid sets need a purchase unless bought, free by
    // date (a one-day frame of today: both end days count), with free pictures or with the paid status suppressed.
    [Theory]
    [InlineData("oldtown", 0, false, false, 0, PictureSetStatus.NOT_PAID, false)]
    [InlineData("oldtown", 1, false, false, 0, PictureSetStatus.NOT_DOWNLOADED, true)]
    [InlineData("oldtown", 0, true, false, 0, PictureSetStatus.NOT_DOWNLOADED, false)]
    [InlineData("oldtown", 0, false, true, 0, PictureSetStatus.NOT_DOWNLOADED, true)]
    [InlineData("animals", 0, false, false, 0, PictureSetStatus.NOT_DOWNLOADED, true)]
    [InlineData("animals", 0, false, false, 1, PictureSetStatus.NOT_UNPACKED, true)]
    [InlineData("oldtown", 1, false, false, 2, PictureSetStatus.AVAILABLE, false)]
    public void ASetsStatusFollowsItsFilesPaymentFreePicturesAndFreeDates(string alias, int balance, bool suppressPaid, bool freeToday, int filesOnDisk, PictureSetStatus status, bool downloadable)
    {
        var set = Catalogue(alias);
        // A balance of 1 on the set's product counts as bought, and 0 as not bought.
        Soomla.Store.SoomlaStore.TestSetBalance(set.ProductID, balance);
        set.SuppressStatusPaid = suppressPaid;
        // Today to today is a one-day frame; otherwise the set keeps the frame from the list.
        set.FreeDateFrame = freeToday ? new DateFrame(DateTime.Today, DateTime.Today) : set.FreeDateFrame;
        // Prepend puts the archive first, so filesOnDisk 1 writes only the archive. 2 takes nine
        // paths: the archive plus up to eight pictures, which means every picture of these sets.
        // Empty files are enough, because only whether each file exists is looked at.
        foreach (var file in set.Pictures.Select(p => p.TexturePath).Prepend(set.ArchivePath).Take(filesOnDisk == 2 ? 9 : filesOnDisk))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
        }
        // Status is worked out from the files, balance and dates set above; nothing is recomputed
        // until this call.
        set.UpdateStatus();
        Assert.Equal((status, downloadable), (set.Status, set.CouldBeDownloaded));
        // Picture 1 is free only if the set is bought or free today. For example, the oldtown row
        // with suppressPaid true still expects it not free, although the set's status is
        // NOT_DOWNLOADED.
        Assert.Equal(balance == 0 && !freeToday, !Content.GetPictureByAliasAndIndex(alias, 1).IsFree);
    }

    [Fact]
    public void AnImageOfTheDaySetShowsThePicturesWhoseDayHasCome()
    {
        var set = Catalogue("classics");
        set.IsImageOfTheDay = true;
        // The frame starts yesterday and ends in nine days, so exactly two days of it have come.
        set.DateFrame = new DateFrame(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(9));
        set.UpdatePicturesAvailability();
        // Two pictures have come, and of those only the second is today's.
        Assert.Equal(2, set.AvailableSize);
        Assert.Equal(new[] { false, true, false, false }, set.Pictures.Select(p => p.IsActiveTodayForImageOFTheDay));
    }

    /// <summary>
    /// The compiler fills in path with this file's source path at the call site.
    /// </summary>
    static string Here([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;

    /// <summary>
    /// Resets the game and replaces Content.Instance with the list parsed straight from Served,
    /// with no server and no menu, and returns one of its sets.
    /// </summary>
    static PictureSet Catalogue(string alias)
    {
        Game.Fresh();
        Content.Instance = DLC.Marshalling.ContentStoreParser.Parse(File.ReadAllText(Path.Combine(Served, ListName)), new Content());
        return Content.GetPictureSet(alias);
    }

    static void ExpireAndFocus()
    {
        // The private static _lastUpdated is set by reflection to two hours ago, which the tests
        // treat as expired, so the focus that follows fetches again.
        typeof(ContentLoader).GetField("_lastUpdated", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, DateTime.Now.AddHours(-2));
        EngineHost.ApplicationFocus(true);
    }

    // Serves the list (no archives) from a folder of its own as a file:// URL, or no server at all.
    static void WithServer(string list, Action<string> body)
    {
        // The folder sits beside DataDir and is named after the process id. It is deleted first,
        // so files left by an earlier run cannot leak in.
        var dir = Path.GetFullPath(Path.Combine(Game.DataDir, "..", "catalogue-server-" + Environment.ProcessId));
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(Path.Combine(dir, "Textures/Packages"));
        // A null list leaves only the empty Textures/Packages folder, so a fetch finds nothing.
        if (list != null) File.WriteAllText(Path.Combine(dir, ListName), list);
        var old = Environment.GetEnvironmentVariable("PUZZLES_SERVER_URL");
        Environment.SetEnvironmentVariable("PUZZLES_SERVER_URL", "file://" + dir);
        try { body(dir); }
        finally { Environment.SetEnvironmentVariable("PUZZLES_SERVER_URL", old); Directory.Delete(dir, true); }
    }
}
