/*
 * Creates picture items on the wrapped B1Form, sizes them, sets their image path through the
 * PictureBox interface and returns them wrapped in B1PictureBox; Add and AddToPane differ only in
 * passing a pane level to CreateItem.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItemCollections
{
  public class PictureBoxCollection : ItemCollection
  {
    public PictureBoxCollection(B1Form innerB1Form)
      : base(innerB1Form)
    {
    }

    public FormItems.B1PictureBox Add(string itemUid, string picturePath, int width, int height)
    {
      Item item = CreateItem(itemUid, BoFormItemTypes.it_PICTURE);
      item.Width = width;
      item.Height = height;

      // The cast holds because the item was just created as it_PICTURE.
      PictureBox pb = (PictureBox)item.Specific;
      pb.Picture = picturePath;

      return new FormItems.B1PictureBox(item, InnerB1Form);
    }

    public FormItems.B1PictureBox AddToPane(int panelevel, string itemUid, string picturePath, int width, int height)
    {
      Item item = CreateItem(itemUid, BoFormItemTypes.it_PICTURE, panelevel);
      item.Width = width;
      item.Height = height;

      PictureBox pb = (PictureBox)item.Specific;
      pb.Picture = picturePath;

      return new FormItems.B1PictureBox(item, InnerB1Form);
    }

    /// <summary>
    /// Hides the base indexer, so the typed wrapper comes back only through a PictureBoxCollection
    /// reference, and each read builds a new wrapper.
    /// </summary>
    public new FormItems.B1PictureBox this[string uid]
    {
      get
      {
        return new FormItems.B1PictureBox(GetItem(uid), InnerB1Form);
      }
    }
  }
}
