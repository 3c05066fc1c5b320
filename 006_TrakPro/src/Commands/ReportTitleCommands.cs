/*
 * The OK and Cancel buttons of the report title dialog. Each command holds the dialog's view model
 * and hands it the window that the button gives as its command parameter.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TrakPro.ViewModels;

namespace TrakPro.Commands
{
    public abstract class ReportTitleCommand : ICommand
    {
        protected readonly ReportTitleViewModel viewModel;

        protected ReportTitleCommand(ReportTitleViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }

    public class OkReportTitleCommand : ReportTitleCommand
    {
        public OkReportTitleCommand(ReportTitleViewModel viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            viewModel.Ok(parameter as Window);
        }
    }

    public class CancelReportTitleCommand : ReportTitleCommand
    {
        public CancelReportTitleCommand(ReportTitleViewModel viewModel)
            : base(viewModel)
        {
        }

        public override void Execute(object parameter)
        {
            viewModel.Cancel(parameter as Window);
        }
    }
}
