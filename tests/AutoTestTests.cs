// Test of the game's automatic test run.
using System.IO;
using System.Text.RegularExpressions;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the player in its automatic test mode and steps engine frames until the end canvas
/// appears. It then reads the case list and the result script that the run wrote. For each case
/// number found, it checks for a passing result line, and it checks that the run wrote a result
/// file and logs. A second start on the same folder checks that files from the first run are not
/// all cleared at once.
/// </summary>
public class AutoTestTests : GameTest
{
    [Fact]
    public void TheRunnerPlaysEveryRowAndWritesAResultForEachCase()
    {
        Host.Start(DataPath, SystemLanguage.Japanese, true);
        // The loop is capped at 36,000 frames (60 × 600), so a run that never reaches the end
        // canvas fails the assertion below instead of hanging.
        for (int frame = 0; frame < 60 * 600 && GameObject.Find("AutoTestEndCanvas(Clone)") == null; frame++) EngineLoop.RunFrame();
        Assert.NotNull(GameObject.Find("AutoTestEndCanvas(Clone)"));

        string root = Path.Combine(DataPath, "AutoTestResult");
        string cases = File.ReadAllText(Path.Combine(root, "testcase.js"));
        string results = File.ReadAllText(Path.Combine(root, "Android1080x1920", "js", "testresult.js"));
        MatchCollection numbers = Regex.Matches(cases, @"TestCaseList\['(\d+)'\]");
        // Guards against a parse that finds few or no cases, which would let the loop below pass
        // without checking anything.
        Assert.True(numbers.Count > 10);
        foreach (Match number in numbers)
        {
            string no = number.Groups[1].Value;
            // Each case number must map to a line naming either its screenshot or an OK text file,
            // followed by a tab; e.g. case 3 matches "3-OK.txt" then a tab.
            Assert.Matches(@"TestResultList\['Android1080x1920'\]\['" + no + @"'\] = '" + no + @"(\.png|-OK\.txt)\t", results);
        }
        Assert.DoesNotContain("-NG", results);
        Assert.True(File.Exists(Path.Combine(root, "Android1080x1920", "Results", "3-OK.txt")));
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(root, "Android1080x1920", "Log")));

        // A second run clears each case's old files as the case starts, and not those of case 10 as
        // case 1 starts.
        Host.Start(DataPath, SystemLanguage.Japanese, true);
        Assert.True(File.Exists(Path.Combine(root, "Android1080x1920", "Results", "10.png")));
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(root, "Android1080x1920", "Log"), "10-*"));
    }
}
