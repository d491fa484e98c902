/*
 * Checks the BigInteger and list extension methods the game uses. It covers suffixed number
 * formatting with and without a plus sign or a kept decimal, multiplying and dividing by a float,
 * and the in-place shuffle. Each test calls the extensions directly and builds no scene. The class
 * still joins the "Scene" collection, so xUnit runs it one test at a time with the scene tests.
 */
using System.Linq;
using System.Numerics;
using Xunit;

namespace Tests
{
    // The game code shares the caches of these methods: no run beside the scene tests.
    [Collection("Scene")]
    public class ExtensionsTests
    {
        /// <summary>
        /// 999 stays plain, and 1000 shows no ",0". 1234567 loses two groups of three digits and
        /// keeps one decimal, giving "1,2M". The two longest inputs show the suffix running past
        /// two letters into three.
        /// </summary>
        [Theory]
        [InlineData("999", "999")]
        [InlineData("1000", "1K")]
        [InlineData("1234567", "1,2M")]
        [InlineData("1000000000000", "1T")]
        [InlineData("12300000000000000000000000000000000000000000000000000000000000000000000000000000000000000000", "12,3zz")]
        [InlineData("100000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000", "100AAA")]
        public void ToPrettyStringStepsTheSuffixEveryThreeDigits(string number, string expected)
        {
            Assert.Equal(expected, BigInteger.Parse(number).ToPrettyString());
        }

        [Fact]
        public void ToPrettyStringAddsThePlusWithoutCaching()
        {
            // The third call asks for the unsigned form of the same number as the first. Getting
            // "2,5K" and not "+2,5K" checks that the signed text is not handed back from the
            // cache.
            Assert.Equal("+2,5K", new BigInteger(2500).ToPrettyString(true));
            Assert.Equal("+7", new BigInteger(7).ToPrettyString(true));
            Assert.Equal("2,5K", new BigInteger(2500).ToPrettyString());
        }

        [Fact]
        public void ToFracturedPrettyStringAlwaysKeepsTheDigitAfterTheComma()
        {
            // ToPrettyString gives "1K" for 1000, but this form keeps "1,0K". 4560000 gives
            // "4,5M", so the digit after the first decimal is dropped, not rounded. Numbers below
            // 1000 show no comma.
            Assert.Equal("1,0K", new BigInteger(1000).ToFracturedPrettyString());
            Assert.Equal("4,5M", new BigInteger(4560000).ToFracturedPrettyString());
            Assert.Equal("42", new BigInteger(42).ToFracturedPrettyString());
        }

        [Fact]
        public void MultiplyByFloatCutsTheFactorToThousandths()
        {
            // 0.0125 is cut to 0.012, so 2000 × 0.012 gives 24 and not 25. A zero factor gives
            // zero.
            Assert.Equal(new BigInteger(24), new BigInteger(2000).MultiplyByFloat(0.0125f));
            Assert.Equal(BigInteger.Zero, new BigInteger(2000).MultiplyByFloat(0f));
            Assert.Equal(new BigInteger(3000), new BigInteger(2000).MultiplyByFloat(1.5f));
        }

        [Fact]
        public void ShuffleKeepsTheElementsAndPutsEachFirstAsOften()
        {
            // Of two elements, each comes first about half the time.
            var firsts = 0;
            // pair[0] is 1 only when the shuffle swapped the pair, so firsts counts the swaps. The
            // expected value is 1500 of 3000, and 1200–1800 leaves room for random spread.
            for (int i = 0; i < 3000; i++)
            {
                var pair = new[] { 0, 1 };
                pair.Shuffle();
                firsts += pair[0];
            }

            Assert.InRange(firsts, 1200, 1800);
            var list = Enumerable.Range(0, 1000).ToList();
            list.Shuffle();
            // Sorting the shuffled list must give back exactly 0 to 999, so the shuffle neither
            // drops nor repeats an element.
            Assert.Equal(Enumerable.Range(0, 1000), list.OrderBy(n => n));
        }

        [Fact]
        public void DivideByFloatReplacesATooSmallDivisorByOne()
        {
            Assert.Equal(new BigInteger(20), new BigInteger(10).DivideByFloat(0.5f));
            // Dividing by 0.0001 gives 10000, the result of 10 / 0.001, not the 100000 an exact
            // division would give.
            Assert.Equal(new BigInteger(10000), new BigInteger(10).DivideByFloat(0.0001f));
        }
    }
}
