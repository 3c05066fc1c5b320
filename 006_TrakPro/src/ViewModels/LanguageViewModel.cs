/*
 * One selectable interface language for a list: LanguageName is displayed and IsChecked tracks
 * whether the user picked it.
 */
using System.ComponentModel;
namespace TrakPro.ViewModels
{
    public class LanguageViewModel : INotifyPropertyChanged
    {
        public LanguageViewModel(TrakProViewModel tpvm)
        {
            _tpvm = tpvm;
        }

        /// <summary>
        /// A plain public field, so changing it raises no PropertyChanged.
        /// </summary>
        public string languageCode;
        private string languageName;
        public string LanguageName
        {
            get { return languageName; }
            set { languageName = value; OnPropertyChanged("LanguageName"); }
        }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            // Checking an entry notifies first, then calls TrakProViewModel.EnsureLanguageCheck
            // with this language's name; unchecking makes no call at all.
            set { isChecked = value; OnPropertyChanged("IsChecked"); if (isChecked) _tpvm.EnsureLanguageCheck(languageName); }
        }

        TrakProViewModel _tpvm;

        //notify visual property has changed
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
