using System.Collections.Generic;

namespace TemplateSystem.Model
{
	/// <summary>
	/// One saved template: its Code in the header table, its name, the form type it was taken from
	/// and its lines.
	/// </summary>
	public class Header
	{
		public Header(string code, string name, string formType, List<Line> lines)
		{
			Code = code;
			Name = name;
			FormType = formType;
			Lines = lines;
		}

		public string Code { get; private set; }
		public string Name { get; private set; }
		public string FormType { get; private set; }
		public List<Line> Lines { get; private set; }
	}
}
