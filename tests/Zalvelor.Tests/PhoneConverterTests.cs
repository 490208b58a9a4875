/*
 * Checks the international mapper on four numbers of one contact: 00 becomes +, numbers without a
 * country code get +1, extensions written as ext., # or x are dropped, and spaces and punctuation
 * are removed. For example, "(212) 555-1234 ext. 12" ends as +12125551234, while "+44 20 7946 0000
 * #5" keeps its own code and ends as +442079460000.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zalvelor.Controller;
using Zalvelor.Enablers;

namespace Zalvelor.Tests
{
    public class PhoneConverterTests
    {
        [Fact]
        public void Mapper_RemovesExtensionsBeforeNormalizationAndAppendsThePrefixToNationalNumbersOnly()
        {
            var contact = new BaseContact("Jan").SafeAdd("Work", "00420 601 234 567").SafeAdd("Home", "(212) 555-1234 ext. 12")
                .SafeAdd("Mobile", "+44 20 7946 0000 #5").SafeAdd("Other", "212 555 9876 x3");

            new InternationalContactMapper().DoMapping(new List<BaseContact> { contact },
                new INumberConverter[] { new ConverterReplacePrefix("00", "+"), new ConverterAppendPrefix("+1"), new ConverterRemoveExtension() });

            Assert.Equal(new[] { "+420601234567", "+12125551234", "+442079460000", "+12125559876" }, contact.PhoneCollection.Select(p => p.Number));
        }
    }
}
