using System.Linq;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02203B.Tests
{
    public class ModelTests : DbTest
    {
        private static UID02203BE Retrieve(UID02203BM model, string code, UID02203BE entity)
        {
            XEventArgs args = new XEventArgs();
            args.UDEF_CODE = code;
            return model.Retrieves(args, entity);
        }

        [Fact]
        public void RetrievesBrowsesTheVoucherLinesInOrderAndStopsPastTheLast()
        {
            UID02203BM model = Model();
            UID02203BE entity = Retrieve(model, "FIRST", new UID02203BE { AP_NO = "AP0001" });
            Assert.Equal("AP0001-001", entity.AP_DT);
            Assert.Equal("Verified", entity.DATA_STATUS_CODE);

            Assert.Equal("AP0001-002", Retrieve(model, "NEXT", entity).AP_DT);
            Assert.Equal("AP0001-003", Retrieve(model, "NEXT", entity).AP_DT);
            Assert.Empty(entity.Exceptions);

            Retrieve(model, "NEXT", entity);
            Assert.Equal("AP0001-003", entity.AP_DT);
            Assert.Equal("DataEOF", entity.Exceptions.Single().Logistic);
        }
    }
}
