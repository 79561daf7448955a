/*
 * A login dialog that compares the typed e-mail and password with the service.username and
 * service.password entries in the application settings. It reports the outcome through
 * LoginResult, which the caller reads after the window closes: 1 on a match, 10 for reset, -100
 * for exit, and 0 otherwise.
 */
using System.Configuration;
using System.Windows;
using ZaldaRo.Word.Config;


namespace ZaldaRo.Lipika.GUI
{
	/// <summary>
	/// Interaction logic for LoginByEmail.xaml
	/// </summary>
	public partial class LoginByEmail : Window
	{
		ConfigOption option;

		/// <summary>
		/// Held for the caller; the button handlers here do not read it.
		/// </summary>
		public ConfigOption Config { get => this.option; set => this.option = value; }
		public int LoginResult { get => this.loginResult; set => this.loginResult = value; }
		public string UserName
		{
			get { return this.txtEMail.Text; }
			set { this.txtEMail.Text = value; }
		}

		int loginResult = 0;
		public LoginByEmail(ConfigOption config)
		{
			this.option = config;
			this.InitializeComponent();
		}

		private void btnLogin_Click(object sender, RoutedEventArgs e)
		{
			string email = this.txtEMail.Text;
			string password = this.txtPassword.Text;
			string login = ConfigurationManager.AppSettings["service.username"];
			string pwd = ConfigurationManager.AppSettings["service.password"];
			if(email == login && password == pwd)
			{
				loginResult = 1;
				this.Close();
			}
			else
			{
				// On a mismatch the window stays open so the user can try again.
				this.txtStatus.Text = "The login failed. If you have forgotten your password, you can set it in the portal. ";
				this.LoginResult = 0;
				
			}
		}

		private void btnReset_Click(object sender, RoutedEventArgs e)
		{
			LoginResult = 10;
			this.Close();
		}

		private void btnExit_Click(object sender, RoutedEventArgs e)
		{
			
			LoginResult = -100;
			this.Close();
		}
	}
}
