using System.Windows;

namespace ctordemowin {
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application {
	}
}
