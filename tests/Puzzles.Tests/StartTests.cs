/*
 * Starts the menu through the host, then checks for a classics tile built from the served
 * catalogue and for the catalogue saved as Content_v2.xml.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheHostBringsUpTheMenuFromTheServedCatalogue()
    {
        Game.StartMenu();

        var tiles = Object.FindObjectsOfType<PackageBehavior>();
        Assert.Contains(tiles, tile => tile.name == "Package classics");
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Game.DataDir, "Content_v2.xml")));
    }
}
