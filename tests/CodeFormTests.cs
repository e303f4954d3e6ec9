/*
 * Tests a Windows Forms SQL viewer by constructing CodeForm with code and a search term, then
 * reading its private controls through reflection. Highlighting checks select a text run and
 * compare its colour, while the menu tests drive the context menu through a simulated right mouse
 * press and item clicks.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TaldeLio.Tests
{
  public class CodeFormTests
  {
    // Reads a private control of the form
    private static T Field<T>(CodeForm form, string name)
    {
      // A wrong name gives a null FieldInfo, so GetValue throws, and a wrong T fails the cast.
      return (T)typeof(CodeForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    // Colour of the first occurrence of text
    private static int ColorOf(RichTextBox rtb, string text)
    {
      // IndexOf is case-sensitive and finds only the first match, so each probe must be unique in
      // the sample or come first in it.
      rtb.Select(rtb.Text.IndexOf(text), text.Length);
      // ARGB integers are compared because Color equality also compares names, so a named colour
      // would differ from an unnamed one with the same value.
      return rtb.SelectionColor.ToArgb();
    }

    [Fact]
    public void Highlight_ColoursKeywordsStringsCommentsAndNames()
    {
      // The sample mixes upper- and lower-case keywords, names followed by a parenthesis, a
      // bracketed name, a quoted string with a space, both comment styles and a line comment
      // ending in a tab.
      string code = "SELECT a, COUNT(*) FROM [order] -- note\nWHERE b IN ('x y') /* c */ insert cert_id(1) -- tail \t\nDELETE";
      RichTextBox rtb = Field<RichTextBox>(new CodeForm(code, ""), "rtbCode");
      Assert.Equal(Color.Blue.ToArgb(), ColorOf(rtb, "SELECT"));
      Assert.Equal(Color.Violet.ToArgb(), ColorOf(rtb, "COUNT"));
      Assert.Equal(Color.Gray.ToArgb(), ColorOf(rtb, "IN"));
      Assert.Equal(Color.Blue.ToArgb(), ColorOf(rtb, "insert"));
      Assert.Equal(Color.Violet.ToArgb(), ColorOf(rtb, "cert_id"));
      Assert.Equal(Color.Red.ToArgb(), ColorOf(rtb, "'x y'"));
      Assert.Equal(Color.Green.ToArgb(), ColorOf(rtb, "-- note"));
      Assert.Equal(Color.Blue.ToArgb(), ColorOf(rtb, "WHERE"));
      Assert.Equal(Color.Green.ToArgb(), ColorOf(rtb, "/* c */"));
      Assert.Equal(Color.Green.ToArgb(), ColorOf(rtb, "-- tail"));
      Assert.Equal(Color.Blue.ToArgb(), ColorOf(rtb, "DELETE"));
      Assert.Equal(Color.Black.ToArgb(), ColorOf(rtb, "[order]"));
      Assert.Equal(Color.Black.ToArgb(), ColorOf(rtb, "a,"));
    }

    [Fact]
    public void TextChanged_RecoloursUnlessTheLastLineIsBlank()
    {
      RichTextBox rtb = Field<RichTextBox>(new CodeForm("", ""), "rtbCode");
      // AppendText raises TextChanged, and the last line "  x" is not blank, so recolouring is
      // expected.
      rtb.AppendText("select 1\n  x");
      Assert.Equal(Color.Blue.ToArgb(), ColorOf(rtb, "select"));

      rtb = Field<RichTextBox>(new CodeForm("", ""), "rtbCode");
      rtb.AppendText("select 1\n  ");
      Assert.Equal(Color.Black.ToArgb(), ColorOf(rtb, "select"));
    }

    [Fact]
    public void SearchMark_IsCaseInsensitiveAndLiteral()
    {
      // The match is expected to ignore case, and the marked text shows black rather than the red
      // used for strings.
      RichTextBox rtb = Field<RichTextBox>(new CodeForm("SELECT 'Paris'", "PARIS"), "rtbCode");
      Assert.Equal(Color.Black.ToArgb(), ColorOf(rtb, "Paris"));
      // The dot must not act as a wildcard, so "axb" stays unmarked and keeps its red string
      // colour.
      rtb = Field<RichTextBox>(new CodeForm("SELECT 'axb'", "a.b"), "rtbCode");
      Assert.Equal(Color.Red.ToArgb(), ColorOf(rtb, "axb"));
    }

    [Fact]
    public void Copy_IsEnabledBySelectionAndCopiesIt()
    {
      CodeForm form = new CodeForm("SELECT name FROM t", "");
      RichTextBox rtb = Field<RichTextBox>(form, "rtbCode");
      ToolStripMenuItem copy = Field<ToolStripMenuItem>(form, "copyToolStripMenuItem");
      // OnMouseDown is protected, so reflection calls it to simulate a right press without a real
      // mouse event.
      MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
      MouseEventArgs press = new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0);

      rtb.Select(0, 0);
      onMouseDown.Invoke(rtb, new object[] { press });
      Assert.False(copy.Enabled);

      // Offsets 7 to 10 cover "name" in "SELECT name FROM t".
      rtb.Select(7, 4);
      onMouseDown.Invoke(rtb, new object[] { press });
      Assert.True(copy.Enabled);
      copy.PerformClick();
      Assert.Equal("name", Clipboard.GetText());
    }

    [Fact]
    public void SelectAll_SelectsTheWholeText()
    {
      CodeForm form = new CodeForm("SELECT 1\nGO", "");
      RichTextBox rtb = Field<RichTextBox>(form, "rtbCode");
      Field<ToolStripMenuItem>(form, "selectAllToolStripMenuItem").PerformClick();
      Assert.Equal(rtb.Text, rtb.SelectedText);
    }
  }
}
