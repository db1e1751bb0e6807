/*
 * Tests CommandLineOptions. xUnit builds a new instance of the class for each test, so the
 * constructor registers a fresh switch "quiet" and a value option "out" before each test runs.
 * Each option has two spellings, separated by "|", and each test calls Parse once or more on that
 * state.
 */
using System;
using CommonUtils;
using Xunit;

namespace Tests
{
    public class CommandLineOptionsTests
    {
        private CommandLineOptions m_options = new CommandLineOptions();

        public CommandLineOptionsTests()
        {
            m_options.AddSwitch("quiet", "/q|-quiet");
            m_options.AddValue("out", "/o|-out");
        }

        [Fact]
        public void ParseFindsEachSpellingAmongBareWordsAndUnknownOptions()
        {
            // Bare words, the unregistered "/unknown" and the trailing "tail" must pass without
            // error, and "/o" takes the next argument "result.txt" as its value.
            m_options.Parse(new[] { "input", "-quiet", "/unknown", "/o", "result.txt", "tail" });

            Assert.True(m_options.GetSwitch("quiet"));
            Assert.Equal("result.txt", m_options.GetValue("out"));
        }

        [Fact]
        public void OptionsNotGivenAreFalseAndNull()
        {
            m_options.Parse(new[] { "input", "-unknown" });

            Assert.False(m_options.GetSwitch("quiet"));
            Assert.Null(m_options.GetValue("out"));
        }

        [Fact]
        public void SpellingRegisteredTwiceThrows()
        {
            // "-quiet" already belongs to the switch, so registering it again under another name
            // must fail.
            Assert.Throws<ArgumentException>(() => m_options.AddValue("other", "/x|-quiet"));
            // Only "/o" was registered, yet "-o" is still expected to be rejected.
            Assert.Throws<ArgumentException>(() => m_options.AddSwitch("other", "-o"));
        }

        [Fact]
        public void ValueOptionWithoutValueThrows()
        {
            // A value option fails when it is the last argument or when the next argument starts
            // like an option, even an unregistered one such as "/second".
            Assert.Throws<ArgumentException>(() => m_options.Parse(new[] { "input", "-out" }));
            Assert.Throws<ArgumentException>(() => m_options.Parse(new[] { "/o", "-quiet" }));
            Assert.Throws<ArgumentException>(() => m_options.Parse(new[] { "/o", "first", "-out", "/second" }));
        }

        [Fact]
        public void ValueGivenTwiceKeepsTheLater()
        {
            // Both spellings set the same option, and the later value replaces the earlier one.
            m_options.Parse(new[] { "/o", "first", "-out", "second" });

            Assert.Equal("second", m_options.GetValue("out"));
        }
    }
}
