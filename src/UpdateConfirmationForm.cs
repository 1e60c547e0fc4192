/*
 * Fixed dialog asking whether to download a new version; shown modally, Yes or No closes it with
 * that result, and Enter means Yes.
 */
namespace DordaVel
{
    using System.Windows.Forms;

    public class UpdateConfirmationForm : Form
    {
        private Label questionLabel;
        private Button yesButton;
        private Button noButton;

        public UpdateConfirmationForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.questionLabel = new Label();
            this.yesButton = new Button();
            this.noButton = new Button();
            this.SuspendLayout();
            // 
            // questionLabel
            // 
            this.questionLabel.Location = new System.Drawing.Point(12, 12);
            this.questionLabel.Name = "questionLabel";
            this.questionLabel.Size = new System.Drawing.Size(276, 40);
            this.questionLabel.Text = "A new version of DordaVel is available. Do you want to download it?";
            // 
            // yesButton
            // 
            this.yesButton.DialogResult = DialogResult.Yes;
            this.yesButton.Location = new System.Drawing.Point(132, 60);
            this.yesButton.Name = "yesButton";
            this.yesButton.Text = "Yes";
            // 
            // noButton
            // 
            this.noButton.DialogResult = DialogResult.No;
            this.noButton.Location = new System.Drawing.Point(213, 60);
            this.noButton.Name = "noButton";
            this.noButton.Text = "No";
            // 
            // UpdateConfirmationForm
            // 
            this.AcceptButton = this.yesButton;
            this.ClientSize = new System.Drawing.Size(300, 95);
            this.Controls.Add(this.questionLabel);
            this.Controls.Add(this.yesButton);
            this.Controls.Add(this.noButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateConfirmationForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "DordaVel";
            this.ResumeLayout(false);
        }
    }
}
