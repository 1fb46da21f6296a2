/*
 * Checks that DynamicForm builds one label and one text box per prompt. The boxes start with the
 * given default values, and after the accept button is clicked the form returns the edited text by
 * index.
 */
using System.Windows.Forms;
using Xunit;

namespace DRALAREN.Tools.Tests
{
    public class DynamicFormTests
    {
        [Fact]
        public void DynamicForm_ShowsPromptsAndReturnsTypedValuesAfterOK()
        {
            // Prompts and defaults are parallel arrays, and index i yields controls named Label{i}
            // and TextBox{i}.
            using (DynamicForm form = new DynamicForm("Ask", new[] { "Name", "Notes" }, new[] { "Bob", "line1\nline2" }))
            {
                form.Show();
                Assert.Equal("Ask", form.Text);
                Assert.Equal("Name", form.Controls["Label0"].Text);
                Assert.Equal("Notes", form.Controls["Label1"].Text);
                TextBox name = (TextBox)form.Controls["TextBox0"];
                TextBox notes = (TextBox)form.Controls["TextBox1"];
                Assert.Equal("Bob", name.Text);
                Assert.False(name.Multiline);
                // The Notes default contains a newline, and that box is multiline while the
                // single-line Name box is not.
                Assert.True(notes.Multiline);

                name.Text = "Alice";
                ((Button)form.AcceptButton).PerformClick();

                // Clicking the accept button sets DialogResult to OK. Parameters(i) returns box
                // i's current text, so the edited Name comes back as "Alice".
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("Alice", form.Parameters(0));
                Assert.Equal("line1\nline2", form.Parameters(1));
            }
        }
    }
}
