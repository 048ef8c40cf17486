/*
 * A StringWriter whose Encoding property reports UTF-8.
 */
using System.Text;
using System.IO;

public class Utf8StringWriter : StringWriter {
	/// <summary>
	/// A null builder is replaced with a new StringBuilder.
	/// </summary>
	public Utf8StringWriter(StringBuilder builder) : base(builder ?? new StringBuilder()) { }
	public override Encoding Encoding {
		get { return Encoding.UTF8; }
	}
}
