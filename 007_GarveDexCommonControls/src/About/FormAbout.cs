/*
 * Builds and shows a modal about dialog for one component of a package. The constructor lays out
 * the designer controls, localizes them, then overwrites the name, version, solution and
 * description labels with values from the component and package, adds up to two logo images and
 * shows or hides contact rows from package parameters. Contact labels open http or mailto links
 * built from their own text, and F1 opens a help URL read from the package parameters.
 * ResultOperation reports what the user chose, after the dialog closes.
 */
using Ac.Mui;
using Ac.Products;
using GarveDex.Utilities.FormUtils;
using GarveDex.Utilities.GraphicsUtils;
using GarveDex.Utilities.WebUtils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarveDex.CommonControls.About;

public partial class FormAbout : Form
{
    private Package _package;
    private Component _component;
    private String _cid;

    /// <summary>
    /// Reset to None on every Load and changed only by the licence click handler.
    /// </summary>
    private FormResultOperation _resultOperation;

    public static void ShowAboutInfo(InstalledPackageBase ip, Package p, String cid, String defaultAboutText)
    {
        // ShowDialog blocks until the dialog closes; its result and ResultOperation are not read
        // here.
        new FormAbout(ip, p, cid, defaultAboutText)
            .ShowDialog();
    }

    public FormAbout(InstalledPackageBase InstalledPackage, Package package, String cid, String defaultAboutText)
    {
        InitializeComponent();

        TextRendering.Set(this);

        // Runs before the data-driven assignments below, so for the labels set there, the package
        // values are what stays on screen.
        Localization.SetControlsText(this);

        _package = package;
        _cid = cid;

        // Looked up by cid; every component-based label and the AboutText lookup below read from
        // this one object.
        _component = _package.Components.GetComponent(_cid);

        Text = Localization.GetString("globalCaptionAbout") + " " + _component.DisplayName;

        // Labels treat a single '&' as a mnemonic marker, so it is doubled to show literally, e.g.
        // "A&B" becomes "A&&B" and displays as "A&B".
        LabelComponentName.Text = _component.DisplayName.Replace("&", "&&");
        LabelComponentVersion.Text = _component.DisplayVersion.Replace("&", "&&");

        LabelPackageName.Text = _package.DisplayName.Replace("&", "&&");
        LabelPackageVersion.Text = _package.DisplayVersion.Replace("&", "&&");

        LabelSolution.Text = _package.Definition.Solution.Replace("&", "&&");

        LabelDescription.Text = defaultAboutText;

        // A non-null AboutText parameter replaces the caller's default text, even if it is empty.
        if (_component.Parameters.GetValue("AboutText") != null)
        {
            LabelDescription.Text = _component.Parameters.GetValue("AboutText");
        }

        #region Logos

        if (_package.Parameters.GetValue("LogoFileName") != null)
        {
            // Any failure to build the bitmap, such as a missing or unreadable file, is swallowed
            // and leaves the top logo cell empty.
            try
            {
                tableLayoutPanel3.Controls.Add(new PictureBox
                {
                    SizeMode = PictureBoxSizeMode.AutoSize,
                    Image = new Bitmap
                    (
                        System.IO.Path.Combine
                        (
                            InstalledPackage.ProgramLocation,
                            _package.Parameters.GetValue("LogoFileName")
                        )
                    )
                }, 0, 0);
            }
            catch
            {
            }
        }

        if (_package.Parameters.GetValue("AdditionalLogoFileName") != null)
        {
            try
            {
                // Goes into row 1 of the one-column logo panel, below the main logo in row 0.
                tableLayoutPanel3.Controls.Add(new PictureBox
                {
                    SizeMode = PictureBoxSizeMode.AutoSize,
                    Image = new Bitmap
                    (
                        System.IO.Path.Combine
                        (
                            InstalledPackage.ProgramLocation,
                            _package.Parameters.GetValue("AdditionalLogoFileName")
                        )
                    )
                }, 0, 1);
            }
            catch
            {
            }
        }

        #endregion

        #region Contacts

        // Each contact parameter works in three ways: null keeps the designer text and visibility,
        // an empty string hides both the caption and the link label, and any other value becomes
        // the link text.
        if (_package.Parameters.GetValue("ContactWebUrl") != null)
        {
            if (_package.Parameters.GetValue("ContactWebUrl") != "")
            {
                LabelWebUrl.Text = _package.Parameters.GetValue("ContactWebUrl");
            }
            else
            {
                LabelWeb.Visible = false;
                LabelWebUrl.Visible = false;
            }
        }

        if (_package.Parameters.GetValue("ContactResellersUrl") != null)
        {
            if (_package.Parameters.GetValue("ContactResellersUrl") != "")
            {
                LabelResellersUrl.Text = _package.Parameters.GetValue("ContactResellersUrl");
            }
            else
            {
                LabelResellers.Visible = false;
                LabelResellersUrl.Visible = false;
            }
        }

        if (_package.Parameters.GetValue("ContactEmail") != null)
        {
            if (_package.Parameters.GetValue("ContactEmail") != "")
            {
                LabelEmailUrl.Text = _package.Parameters.GetValue("ContactEmail");
            }
            else
            {
                LabelEmail.Visible = false;
                LabelEmailUrl.Visible = false;
            }
        }

        if (_package.Parameters.GetValue("ContactSupportEmail") != null)
        {
            if (_package.Parameters.GetValue("ContactSupportEmail") != "")
            {
                LabelSupportUrl.Text = _package.Parameters.GetValue("ContactSupportEmail");
            }
            else
            {
                LabelSupport.Visible = false;
                LabelSupportUrl.Visible = false;
            }
        }

        if (_package.Parameters.GetValue("OwnerLogoVisible") != null)
        {
            try
            {
                _package.Parameters.GetValue("OwnerLogoVisible");
            }
            catch
            {
            }
        }

        if (_package.Parameters.GetValue("tools4RevitLogo") != null)
        {
            try
            {
                _package.Parameters.GetValue("tools4RevitLogo");
            }
            catch
            {
            }
        }

        #endregion
    }

    private void FormAbout_Load(object sender, EventArgs e)
    {
        // Cleared on each load so a reused form does not report a choice from an earlier showing.
        _resultOperation = FormResultOperation.None;
    }

    public FormResultOperation ResultOperation => _resultOperation;

    public enum FormResultOperation
    {
        None,
        ShowLicenceInformation
    }

    private void ButtonLicenceInformation_Click(object sender, EventArgs e)
    {
        // Stored before Close so the caller can read it through ResultOperation once the dialog
        // has returned.
        _resultOperation = FormResultOperation.ShowLicenceInformation;

        Close();
    }

    private void LabelWebUrl_Click(object sender, EventArgs e)
    {
        HttpLinkLauncher.OpenLink("http://" + LabelWebUrl.Text + "/");
    }

    private void LabelResellersUrl_Click(object sender, EventArgs e)
    {
        HttpLinkLauncher.OpenLink("http://" + LabelResellersUrl.Text + "/");
    }

    private void LabelEmailUrl_Click(object sender, EventArgs e)
    {
        // Opens the default mail handler with the label's address as the recipient.
        HttpLinkLauncher.OpenLink("mailto:" + LabelEmailUrl.Text);
    }

    private void LabelSupportUrl_Click(object sender, EventArgs e)
    {
        HttpLinkLauncher.OpenLink("mailto:" + LabelSupportUrl.Text);
    }

    private void FormAbout_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
        try
        {
            // A null value means no help link is configured, and the key press does nothing; any
            // exception from the lookup or launch is swallowed.
            String hu = _package.Parameters.GetValue("PelreLiaRevitBidExtentionsH40.HelpURL");

            if (hu != null)
            {
                HttpLinkLauncher.OpenLink(hu);
            }
        }
        catch (Exception)
        {
        }
    }

    private void TableLayoutPanel2_Paint(object sender, PaintEventArgs e)
    {

    }
}
