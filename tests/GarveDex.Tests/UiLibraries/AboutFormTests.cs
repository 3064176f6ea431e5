/*
 * Builds a Package with one Component in memory and opens FormAbout for it. It checks the caption,
 * labels, version, the defaults of contacts left unset, and that the package's logo file is shown.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Ac.Products;
using GarveDex.CommonControls.About;
using Xunit;

namespace GarveDex.Tests.UiLibraries;

public class AboutFormTests
{
    [Fact]
    public void AboutShowsTheComponentAndPackageAndKeepsTheDefaultsOfUnsetContacts()
    {
        // VersionMajor sits on Definition while minor and build sit on the package itself. The
        // form shows them as 5.2.7, not as the component's DisplayVersion 5.2.
        var package = new Package { DisplayName = "Framing & Sort", VersionMinor = 2, VersionBuild = 7 };
        package.Definition.VersionMajor = 5;
        package.Definition.Solution = "Timber";
        package.Parameters.Add(new Parameter("ContactEmail", "office@example.com"));
        var component = new Component { DisplayName = "R&D Tools", DisplayVersion = "5.2" };
        component.Definition.Id = "CG";
        component.Parameters.Add(new Parameter("AboutText", ""));
        package.Components.Add(component);

        using var form = new FormAbout(new InstalledPackageBase { ProgramLocation = "." }, package, "CG", "Default about text");
        form.Show();
        Control Find(string name) => form.Controls.Find(name, true)[0];

        Assert.Equal(Localization.GetString("globalCaptionAbout") + " R&D Tools", form.Text);
        // Labels double each ampersand, because Windows Forms reads a single & as a mnemonic
        // marker.
        Assert.Equal("R&&D Tools", Find("LabelComponentName").Text);
        Assert.Equal("Framing && Sort", Find("LabelPackageName").Text);
        Assert.Equal("5.2.7", Find("LabelPackageVersion").Text);
        // The empty AboutText parameter wins over the default about text passed to the
        // constructor.
        Assert.Equal("", Find("LabelDescription").Text);
        Assert.Equal("office@example.com", Find("LabelEmailUrl").Text);
        // Only the contact email is set, so the resellers link keeps its built-in value.
        Assert.Equal("www.vendor.example/resellers", Find("LabelResellersUrl").Text);
        Assert.Equal(FormAbout.FormResultOperation.None, form.ResultOperation);
    }

    [Fact]
    public void ThePackagesLogoShowsInTheDialog()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        using (var logo = new Bitmap(40, 20)) logo.Save(Path.Combine(folder, "logo.png"));
        var package = new Package { DisplayName = "Framing" };
        package.Definition.Solution = "Timber";
        package.Parameters.Add(new Parameter("LogoFileName", "logo.png"));
        var component = new Component { DisplayName = "Tools", DisplayVersion = "1.0" };
        component.Definition.Id = "CG";
        package.Components.Add(component);

        // ProgramLocation is the folder that the LogoFileName parameter is resolved against.
        using var form = new FormAbout(new InstalledPackageBase { ProgramLocation = folder }, package, "CG", "");

        // The logo is the only PictureBox in tableLayoutPanel3 and keeps the bitmap's 40 by 20
        // size.
        var shown = Assert.Single(form.Controls.Find("tableLayoutPanel3", true)[0].Controls.OfType<PictureBox>());
        Assert.Equal(new Size(40, 20), shown.Image.Size);
    }
}
