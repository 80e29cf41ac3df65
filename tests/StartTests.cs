/*
 * Feeds SmashScene.Run a script and compares the output lines. Each command gets one status line,
 * and an unknown command gets an error line followed by the unchanged status.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void SessionPrintsAStatusLinePerCommand()
    {
        StringWriter output = new StringWriter();
        SmashScene.Run(new StringReader("select Claw\nfire 400 300 1\nbogus\n"), output);
        Assert.Equal(new[] {
            "money 0 | weapon Claw | decals 0 | push 0.00 | face face 1.00,1.00 0.00,0.00",
            "money 2 | weapon Claw | decals 2 | push 20.00 | face face 1.00,1.00 0.00,0.00",
            "unknown command: bogus",
            "money 2 | weapon Claw | decals 2 | push 20.00 | face face 1.00,1.00 0.00,0.00" },
            output.ToString().TrimEnd().Split(output.NewLine));
    }
}
