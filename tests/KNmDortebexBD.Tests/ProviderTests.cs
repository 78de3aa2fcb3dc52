/*
 * Checks the IAppServer provider calls against the CLIENTES table of a fresh host, which Apply
 * fills with one row per AS_ApplyUpdates call. The expected values follow how the host handles
 * rows: they stay in insertion order, are filtered by Contains and are capped by Count.
 */
using System;
using Midas;
using Xunit;

namespace KNmDortebexBD.Tests
{
    public class ProviderTests : StandInTests
    {
        IAppServer Apply(params string[] rows)
        {
            IAppServer provider = LoggedIn();
            int errorCount;
            object ownerData = null;
            foreach (string row in rows)
                Assert.Same(DBNull.Value, provider.AS_ApplyUpdates("CLIENTES", row, 0, out errorCount, ref ownerData));
            return provider;
        }

        [Fact]
        public void GetRecordsWrapsParamsAndHandsBackAnEmptyString()
        {
            IAppServer provider = Apply("1;Ana", "2;Luis", "3;Eva");
            int recsOut;
            object ownerData = null;
            object parameters = DBNull.Value;

            Assert.Equal("1;Ana\n2;Luis\n3;Eva", provider.AS_GetRecords("CLIENTES", 0, out recsOut, 0, null, ref parameters, ref ownerData));
            Assert.Equal(3, recsOut);
            // The host answers OwnerData with the length of the params array it received. Here 1
            // shows that DBNull.Value was sent as a one-item array, and 2 below counts the two
            // items given.
            Assert.Equal(1, ownerData);

            parameters = new object[] { "a", 1 };
            // Count 2 keeps only the first two of the three matching rows.
            Assert.Equal("1;Ana\n2;Luis", provider.AS_GetRecords("CLIENTES", 2, out recsOut, 0, "", ref parameters, ref ownerData));
            Assert.Equal(2, ownerData);
            Assert.Equal("", parameters);
        }

        [Fact]
        public void ProviderNamesParamsAndRowRequestAnswerFromTheTable()
        {
            IAppServer provider = Apply("1;Ana", "2;Luis");
            object ownerData = null;

            Assert.Equal("CLIENTES", provider.AS_GetProviderNames());
            Assert.Equal(2, provider.AS_GetParams("CLIENTES", ref ownerData));
            Assert.Equal("2;Luis", provider.AS_RowRequest("CLIENTES", 1, 0, ref ownerData));
        }

        [Fact]
        public void DataRequestSendsDBNullAsOneEmptyItem()
        {
            IAppServer provider = LoggedIn();

            Assert.Equal("", provider.AS_DataRequest("CLIENTES", DBNull.Value));
            Assert.Equal("a,b", provider.AS_DataRequest("CLIENTES", new object[] { "a", "b" }));
        }

        [Fact]
        public void ExecuteRemovesMatchingRowsAndHandsBackTheirNumber()
        {
            IAppServer provider = Apply("1;Ana", "2;Luis", "3;Ana");
            object parameters = "";
            object ownerData = null;

            provider.AS_Execute("CLIENTES", "Ana", ref parameters, ref ownerData);

            // Rows 1;Ana and 3;Ana contain Ana and are removed, so the count is 2 and 2;Luis moves
            // to index 0.
            Assert.Equal(2, parameters);
            Assert.Equal("2;Luis", provider.AS_RowRequest("CLIENTES", 0, 0, ref ownerData));
        }
    }
}
