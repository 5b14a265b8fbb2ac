[assembly: Tests.AddonModule(typeof(PLDExtensions.Module), "PLDExtensions")]

namespace Tests.PLDExtensions
{
    /// <summary>
    /// Report types and a layout of the company (RDOC/RITM, the client's layout list 60213 shows
    /// them).
    /// </summary>
    public sealed class PrintLayoutDesigner
    {
        public PrintLayoutDesigner()
        {
            AddonFixture.Sql("INSERT INTO RTYP (Code, Name) VALUES ('INV2', 'A/R Invoice'), ('TNN3', 'Delivery')");
            AddonFixture.Sql("INSERT INTO RDOC (DocCode, DocName, TypeCode, Author) VALUES ('INV20001', 'Invoice', 'INV2', 'manager')");
            AddonFixture.Sql("INSERT INTO RITM (DocCode, ItemNum, String) VALUES ('INV20001', 0, 'Invoice'), ('INV20001', 1, 'Total &lt;net&gt;')");
        }
    }
}
