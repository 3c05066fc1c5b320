/*
 * Holds the WPF view models for a report title dialog, per-channel statistics, per-channel plot
 * style choices and per-axis scaling options. ReportTitleViewModel builds its OK and Cancel
 * commands at construction, passing itself to them. Its Ok and Cancel methods take the dialog
 * window, and Cancel wipes Title and Subtitle before closing. The other three classes are property
 * bags whose setters raise PropertyChanged with the property name so bound controls refresh. The
 * setters never compare the old and new values, so every assignment notifies, even one that stores
 * the same value again.
 */
using System.Windows.Input;
using TrakPro.Commands;
using Ralrara.Data;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows;
using Ralrara.Graphing.AmCharts;
using Newtonsoft.Json;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using System.Linq.Expressions;
using Microsoft.Win32;
using System.IO.Compression;

namespace TrakPro.ViewModels
{
    /// <summary>
    /// The caller reads Title and Subtitle after the window closes. A null Title after OK is also
    /// possible if nothing was entered, so null alone does not prove the dialog was cancelled.
    /// </summary>
    public class ReportTitleViewModel
    {
        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public ReportTitleViewModel()
        {
            // Both commands receive this instance rather than a copy of its values, so they act on
            // the same Title and Subtitle that the view binds to.
            OkCommand = new OkReportTitleCommand(this);
            CancelCommand = new CancelReportTitleCommand(this);
        }

        /// <summary>
        /// Ok leaves Title and Subtitle exactly as the bindings last set them and only closes the
        /// window.
        /// </summary>
        public void Ok(Window window)
        {
            CloseWindow(window);
        }

        public void Cancel(Window window)
        {
            // Clearing both values before closing means a cancelled dialog hands back null for
            // each, whatever the user had typed.
            Title = null;
            Subtitle = null;

            CloseWindow(window);
        }

        /// <summary>
        /// A null window is tolerated: Cancel still clears the values, but nothing is closed.
        /// </summary>
        private void CloseWindow(Window window)
        {
            if (window != null)
            {
                window.Close();
            }
        }
    }

    /// <summary>
    /// Each average, minimum and maximum is kept twice: as a double in a public field and as a
    /// display string behind a notifying property.
    /// </summary>
    public class ChannelMetaDataViewModel : INotifyPropertyChanged
    {
        private string channelName;
        /// <summary>
        /// These public value fields raise no notification, and nothing in this class derives the
        /// strings ChannelAvg, ChannelMin or ChannelMax from them. Whoever sets one must set the
        /// matching string too if the display should agree.
        /// </summary>
        public double channelAvgValue;
        private string channelAvg;
        public double channelMinValue;
        private string channelMin;
        public double channelMaxValue;
        private string channelMax;
        private string channelCalFactor;

        /// <summary>
        /// units and count are auto-properties with no notification, so a bound view will not
        /// refresh when they change after binding.
        /// </summary>
        public string units { get; set; }
        public int count { get; set; }

        public string ChannelName
        {
            get
            {
                return channelName;
            }

            set
            {
                channelName = value;
                OnPropertyChanged("ChannelName");
            }
        }

        public string ChannelAvg
        {
            get
            {
                return channelAvg;
            }

            set
            {
                channelAvg = value;
                OnPropertyChanged("ChannelAvg");
            }
        }

        public string ChannelMin
        {
            get
            {
                return channelMin;
            }

            set
            {
                channelMin = value;
                OnPropertyChanged("ChannelMin");
            }
        }

        public string ChannelMax
        {
            get
            {
                return channelMax;
            }

            set
            {
                channelMax = value;
                OnPropertyChanged("ChannelMax");
            }
        }

        public string ChannelCalFactor
        {
            get
            {
                return channelCalFactor;
            }

            set
            {
                channelCalFactor = value;
                OnPropertyChanged("ChannelCalFactor");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copying the event to a local before the null check means a subscriber detaching between
        /// the check and the call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// ChannelName and Value are plain auto-properties without notification; only the boolean flags
    /// below raise PropertyChanged.
    /// </summary>
    public class ChannelPlotTypes : INotifyPropertyChanged
    {
        public string ChannelName { get; set; }
        public string Value { get; set; }

        private bool twa;
        public bool TWA
        {
            get
            {
                return twa;
            }

            set
            {
                twa = value;
                OnPropertyChanged("TWA");
            }
        }

        /// <summary>
        /// TwaEnabled is stored independently of TWA. Setting either one never changes the other.
        /// </summary>
        private bool twaEnabled;
        public bool TwaEnabled
        {
            get
            {
                return twaEnabled;
            }

            set
            {
                twaEnabled = value;
                OnPropertyChanged("TwaEnabled");
            }
        }


        private bool bestFitLine;
        public bool BestFitLine
        {
            get
            {
                return bestFitLine;
            }

            set
            {
                bestFitLine = value;
                OnPropertyChanged("BestFitLine");
            }
        }

        /// <summary>
        /// The plot-type flags are separate booleans. Setting one to true does not clear the
        /// others, so several types, or none, can be true at once unless the setter's caller keeps
        /// them exclusive.
        /// </summary>
        private bool typeIsArea;
        public bool TypeIsArea
        {
            get
            {
                return typeIsArea;
            }

            set
            {
                typeIsArea = value;
                OnPropertyChanged("TypeIsArea");
            }
        }


        private bool typeIsBar;
        public bool TypeIsBar
        {
            get
            {
                return typeIsBar;
            }

            set
            {
                typeIsBar = value;
                OnPropertyChanged("TypeIsBar");
            }
        }


        private bool typeIsLine;
        public bool TypeIsLine
        {
            get
            {
                return typeIsLine;
            }

            set
            {
                typeIsLine = value;
                OnPropertyChanged("TypeIsLine");
            }
        }

        private bool typeIsPoints;
        public bool TypeIsPoints
        {
            get
            {
                return typeIsPoints;
            }

            set
            {
                typeIsPoints = value;
                OnPropertyChanged("TypeIsPoints");
            }
        }


        private bool typeIsPointsLine;
        public bool TypeIsPointsLine
        {
            get
            {
                return typeIsPointsLine;
            }

            set
            {
                typeIsPointsLine = value;
                OnPropertyChanged("TypeIsPointsLine");
            }
        }


        private bool typeIsPointsSpline;
        public bool TypeIsPointsSpline
        {
            get
            {
                return typeIsPointsSpline;
            }

            set
            {
                typeIsPointsSpline = value;
                OnPropertyChanged("TypeIsPointsSpline");
            }
        }


        private bool typeIsSpline;
        public bool TypeIsSpline
        {
            get
            {
                return typeIsSpline;
            }

            set
            {
                typeIsSpline = value;
                OnPropertyChanged("TypeIsSpline");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Follows the same local-copy pattern as ChannelMetaDataViewModel, so an unsubscribed
        /// event is simply skipped.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// AxisName is a plain auto-property without notification; the scale flags and limits below all
    /// notify.
    /// </summary>
    public class AxisTypes : INotifyPropertyChanged
    {
        public string AxisName { get; set; }

        /// <summary>
        /// IsLogarithmic and IsLinear are independent fields. Setting one does not reset the other,
        /// so both may be true or both false at the same time.
        /// </summary>
        private bool isLogarithmic;
        public bool IsLogarithmic
        {
            get
            {
                return isLogarithmic;
            }

            set
            {
                isLogarithmic = value;
                OnPropertyChanged("IsLogarithmic");
            }
        }

        private bool isLinear;
        public bool IsLinear
        {
            get
            {
                return isLinear;
            }

            set
            {
                isLinear = value;
                OnPropertyChanged("IsLinear");
            }
        }

        /// <summary>
        /// IsManualScaling and IsAutomaticScaling are likewise two separate flags rather than one
        /// mode value, and each setter touches only its own field.
        /// </summary>
        private bool isManualScaling;
        public bool IsManualScaling
        {
            get
            {
                return isManualScaling;
            }

            set
            {
                isManualScaling = value;
                OnPropertyChanged("IsManualScaling");
            }
        }

        private bool isAutomaticScaling;
        public bool IsAutomaticScaling
        {
            get
            {
                return isAutomaticScaling;
            }

            set
            {
                isAutomaticScaling = value;
                OnPropertyChanged("IsAutomaticScaling");
            }
        }

        /// <summary>
        /// HighScaleValue and LowScaleValue both start at 0.0 and store whatever double they are
        /// given. This class imposes no ordering between them and no tie to the manual scaling
        /// flag.
        /// </summary>
        private double highScaleValue;
        public double HighScaleValue
        {
            get
            {
                return highScaleValue;
            }

            set
            {
                highScaleValue = value;
                OnPropertyChanged("HighScaleValue");
            }
        }

        private double lowScaleValue;
        public double LowScaleValue
        {
            get
            {
                return lowScaleValue;
            }

            set
            {
                lowScaleValue = value;
                OnPropertyChanged("LowScaleValue");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the same local-copy null check as the other two notifying classes here.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
