/*
 * Checks Calc.CalcChecksum against fixed expected strings, and checks that a character of code
 * zero cuts off whatever follows it.
 */
using elvito;
using Xunit;

namespace m3_daq.Tests
{
    public class ChecksumTests
    {
        [Theory]
        [InlineData("AB", "42414241")]
        [InlineData("ABC", "84C54284")]
        [InlineData(null, "00000000")]
        [InlineData("", "00000000")]
        public void SumsPairsThenTheOddCharacter(string data, string expected)
        {
            Assert.Equal(expected, Calc.CalcChecksum(data));
        }

        [Fact]
        public void CharacterOfCodeZeroEndsTheSum()
        {
            Assert.Equal(Calc.CalcChecksum("AB"), Calc.CalcChecksum("AB\0CD"));
            // A code-zero character at the very end also leaves the result unchanged.
            Assert.Equal(Calc.CalcChecksum("AB"), Calc.CalcChecksum("AB\0"));
        }
    }
}
