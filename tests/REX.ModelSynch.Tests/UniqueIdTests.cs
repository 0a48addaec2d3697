/*
 * Checks that UniqueId.CreateUniqueId picks the id class from the kind, and that IsEqual needs
 * both the same class and the same string. It also covers copies, an unsupported kind and ids
 * built from null strings.
 */
using Xunit;

namespace REX.ModelSynch.Tests
{
    public class UniqueIdTests
    {
        [Fact]
        public void IdsAreEqualOnlyWithinTheirKind()
        {
            UniqueId rvt = UniqueId.CreateUniqueId(UidType.eUidRevit, "7a");
            UniqueId asd = UniqueId.CreateUniqueId(UidType.eUidAsd, "7a");

            Assert.IsType<RvtUniqueId>(rvt);
            Assert.IsType<AsdUniqueId>(asd);
            Assert.True(rvt.IsEqual(new RvtUniqueId("7a")));
            Assert.False(rvt.IsEqual(new RvtUniqueId("7b")));
            Assert.False(rvt.IsEqual(asd));
            Assert.False(asd.IsEqual(rvt));
            Assert.True(asd.IsEqual(UniqueId.CreateUniqueId(asd)));
            Assert.Equal("7a", UniqueId.CreateUniqueId(rvt).AsString());
            // eUidRbt yields null rather than an id object.
            Assert.Null(UniqueId.CreateUniqueId(UidType.eUidRbt, "7a"));
            Assert.False(new AsdUniqueId((string)null).IsEqual(asd));
            // Two null-string ids count as equal, while a null-string id is not equal to "7a".
            Assert.True(new AsdUniqueId((string)null).IsEqual(new AsdUniqueId((string)null)));
        }
    }
}
