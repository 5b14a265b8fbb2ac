/*
 * Enumerates item kinds, numbered implicitly from zero, so Label is 0 and the default.
 */
namespace UniversalFunctions.Functions.ContentCreator.Model
{
	public enum ItemType
	{
		Label,
		EditText,
		CheckBox,
		Combobox,
		Button,
		Picture,
		EditTextArea,
		Rectangle,
		Folder,
		LinkedButton
	}
}
