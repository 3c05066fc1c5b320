/*
 * Wraps one recorded test for a selectable list and ties the test's selection to its two
 * calibration graph switches. Selecting a test that has neither graph enabled switches on the
 * graph for each active calibration factor, and deselecting it switches both off. The MC and RC
 * properties read and write flags on the record itself, so the choice lives in TestData rather
 * than in this object.
 */
using Ralrara;
using System.Windows;
using Microsoft.Win32;
using Ralrara.Data;
using Ralrara.Graphing.AmCharts;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace TrakPro.ViewModels
{
    public class TestViewModel : INotifyPropertyChanged
    {
        private bool isExpanded;
        /// <summary>
        /// Created empty by the constructor; the setter is private, so the collection instance
        /// never changes, only its contents.
        /// </summary>
        public ObservableCollection<ChannelMetaDataViewModel> ChannelMetaData { get; private set; }
//____________________________________________________________________________
// Constructor
        public TestViewModel(TestDataRecord tdr, bool saved)
        {
            // The record must not be null, because IsSelected, IsSelectedMC and IsSelectedRC all
            // read it.
            TestData = tdr;
            ChannelMetaData = new ObservableCollection<ChannelMetaDataViewModel>();



            IsCheckboxEnabled = true;
            IsSaved = saved;

        }

        public bool IsSaved { get; set; }
        public TestDataRecord TestData {get; set;}
//____________________________________________________________________________
// Properties

        

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                // Auto-selection runs only when neither graph is already on, so an earlier pick
                // such as RC alone survives reselecting the test. For example, MainCalFactorActive
                // true with SecondaryCalFactorActive false turns on MC only.
                if (isSelected && !TestData.EnableMCGraph && !TestData.EnableRCGraph)
                {
                    if (TestData.MainCalFactorActive)
                    {
                        IsSelectedMC = true;
                    }
                    if (TestData.SecondaryCalFactorActive)
                    {
                        IsSelectedRC = true;
                    }
                }
                else if(!isSelected)
                {
                    // Deselecting always clears both graph switches, and each raises its own
                    // change.
                    IsSelectedMC = false;
                    IsSelectedRC = false;
                }
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsSelectedMC
        {
            // There is no backing field; the value is the record's own flag, so a change made to
            // the record elsewhere appears only after a change notification for this name.
            get { return TestData.EnableMCGraph; }
            set 
            {
                TestData.EnableMCGraph = value;
                OnPropertyChanged("IsSelectedMC");
            }
        }
        public bool IsSelectedRC
        {
            get { return TestData.EnableRCGraph; }
            set
            {
                TestData.EnableRCGraph = value;
                OnPropertyChanged("IsSelectedRC");
            }
        }

        private bool isCheckboxEnabled;
        public bool IsCheckboxEnabled
        {
            get { return isCheckboxEnabled; }
            set { isCheckboxEnabled = value; OnPropertyChanged("IsCheckboxEnabled"); }
        }


        //_________________________________________________________________________________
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
