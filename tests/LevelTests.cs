using System;
using System.IO;
using Xunit;

// Base of the level tests: the game's log lines go to the test's output, and the console is put
// back after each test; a game exception that the engine logged fails the test.
public abstract class LevelTests : IDisposable
{
    protected readonly StringWriter m_Out = new StringWriter();
    readonly TextWriter m_Console = Console.Out;

    protected LevelTests()
    {
        Console.SetOut(m_Out);
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        Assert.DoesNotMatch(@"Error: \w*Exception: ", m_Out.ToString());
    }
}
