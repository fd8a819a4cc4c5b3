/*
 * Checks that PropertyAccessorCache sets and reads properties by name on an Order, both its own
 * Quantity and the Reference it inherits from Document, and reports a property's type, with
 * designMode both off and on.
 */
using Pelrobex.Utils.Reflection;
using Xunit;

namespace Reflection.Tests
{
    public class PropertyAccessorCacheTests
    {
        public class Document
        {
            public string Reference { get; set; }
        }

        public class Order : Document
        {
            public int Quantity { get; set; }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SetsAndGetsOwnAndBaseTypePropertiesByName(bool designMode)
        {
            // Each case builds its own cache, so the two designMode values share no state.
            var cache = new PropertyAccessorCache(designMode);
            var order = new Order();

            cache.SetProperty(order, "Reference", "SO-1");
            cache.SetProperty(order, "Quantity", 3);

            Assert.Equal("SO-1", order.Reference);
            Assert.Equal(3, cache.GetProperty(order, "Quantity"));
            Assert.Equal("SO-1", cache.GetProperty(order, "Reference"));
            Assert.Equal(typeof(int), cache.GetPropertyType(order, "Quantity"));
        }
    }
}
