/*
 * Checks the data layer under set culture values: string bags read through DataManager after a
 * Play start, the PList reader on a document built from a fragment, and ResourceManager caching
 * and async loading driven by Play's wait command. Each culture change is undone in a finally
 * block because the tests share static engine state and run one after another.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using PelbeLor.Library;
using PelbeLor.Library.Data;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void String_bags_follow_the_UI_culture_with_fallback_text_line_breaks_and_formats()
    {
        var culture = CultureInfo.CurrentUICulture;
        // With ko-KR the string bags answer from their Korean entries, including one with an
        // embedded newline.
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        try
        {
            using var play = new Play();
            play.Start();
            var bag = DataManager.Instance.StringBagDataStorage;
            Assert.Equal("공", Play.Label("UIManager/Ball/Title"));
            // An unknown key returns a fixed English message rather than throwing.
            Assert.Equal("String Bag Key Not Found", bag.GetString("ball.none"));
            Assert.Equal("코인이 부족합니다.\n영상을 보고 100 코인을 받을까요?", bag.GetString("ball.notenoughgold"));
            // The extra argument is put into the entry's format, so the text starts with 2.
            Assert.Equal("2판 플레이", bag.GetString("ball.unlock3", "2"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    /// <summary>
    /// Wraps the given key and value pairs in a plist root and one top-level dict, so each test
    /// writes only the body.
    /// </summary>
    static PList Read(string body) =>
        new PList(XmlReader.Create(new StringReader("<plist version=\"1.0\"><dict>" + body + "</dict></plist>")));

    [Fact]
    public void PList_reads_every_value_type_nested_and_refuses_an_unsupported_one()
    {
        var plist = Read("<key>s</key><string>a</string><key>i</key><integer>7</integer><key>r</key><real>1.5</real>"
            + "<key>t</key><true/><key>f</key><false/>"
            + "<key>d</key><dict><key>n</key><integer>2</integer></dict>"
            + "<key>a</key><array><string>x</string><integer>3</integer></array>");
        Assert.Equal("a", plist["s"]);
        Assert.Equal(7, plist["i"]);
        // Assert.Equal compares objects here, so it passes only if the real is parsed to a float
        // and not a double.
        Assert.Equal(1.5f, plist["r"]);
        Assert.Equal(true, plist["t"]);
        Assert.Equal(false, plist["f"]);
        Assert.Equal(2, ((PList)plist["d"])["n"]);
        Assert.Equal(new List<object> { "x", 3 }, plist["a"]);

        // A date element is not a handled type, so the reader throws ArgumentException.
        Assert.Throws<System.ArgumentException>(() => Read("<key>d</key><date>2020-01-01T00:00:00Z</date>"));

        var culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, yet 1.5 must still parse as 1.5, so the
        // reader does not follow the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(1.5f, Read("<key>r</key><real>1.5</real>")["r"]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ResourceManager_caches_loads_and_misses_and_finishes_async_loads_on_update()
    {
        using var play = new Play();
        play.Start();
        var resources = ResourceManager.Instance;
        // Loading one path twice returns the identical object, so the first load is cached.
        Assert.Same(resources.Load<TextAsset>("LogicData/BallData"), resources.Load<TextAsset>("LogicData/BallData"));

        Assert.Null(resources.Load<Font>("Font/None"));
        // A missing asset gives null but still counts as loaded, so the miss is cached too.
        Assert.True(resources.IsLoaded("Font/None"));

        var request = resources.LoadAsync("Sprite/balls/Mat/mat_gold");
        // A second async request for a pending path returns the same request object.
        Assert.Same(request, resources.LoadAsync("Sprite/balls/Mat/mat_gold"));
        Assert.False(resources.IsLoaded("Sprite/balls/Mat/mat_gold"));
        // After one 0.02 s wait the update has finished the request, and from then on LoadAsync
        // returns null because the asset is already loaded.
        play.Do("wait 0.02");
        Assert.True(resources.IsLoaded("Sprite/balls/Mat/mat_gold"));
        Assert.Null(resources.LoadAsync("Sprite/balls/Mat/mat_gold"));

        resources.LoadAsync("Sprite/balls/Mat/mat_rich");
        // A synchronous Load while an async load is pending still returns the material, and after
        // the wait the path counts as loaded.
        Assert.NotNull(resources.Load<Material>("Sprite/balls/Mat/mat_rich"));
        play.Do("wait 0.04");
        Assert.Null(resources.LoadAsync("Sprite/balls/Mat/mat_rich"));
    }
}
