/*
 * Builds the pages for business operations: KKT registration and re-registration, receipts,
 * cashiers and FN closing. Each method creates a fresh view model, sets it as the page's
 * DataContext and returns the page. For registration, re-registration and FN closing, the view
 * model also gets a back action built from the calling page. Every method logs any exception,
 * including those raised by its own argument checks, and returns null instead of throwing, so
 * callers must handle a null page.
 */
using Brivevex.Core;
using Brivevex.Wpf.View.Pages;
using Brivevex.Wpf.ViewModel;
using NLog;
using System;

namespace Brivevex.Wpf.Types
{
    public static class BusinessActions
    {
        private static readonly NLog.Logger Logger = LogManager.GetLogger(nameof(BusinessActions));
        /// <summary>
        /// Запрос перехода на страницу регистрации ККТ
        /// </summary>
        /// <param name="previosPage">Текущая страница</param>
        /// <param name="kktHost">Хост с ККТ на которой будет происходить регистрация</param>
        public static Workflow.WorkflowPage StartKktRegistration(Workflow.WorkflowPage previosPage, KktHostInfo kktHost)
        {
            try
            {
                // These checks throw into the surrounding catch, so a missing argument ends as a
                // logged error and a null result rather than an exception reaching the caller.
                if (previosPage == null)
                    throw new ArgumentNullException(nameof(previosPage));

                if (kktHost == null)
                    throw new ArgumentNullException(nameof(kktHost));

                var context = new RegistrationWorkflowContext();
                context.KktHost = kktHost;
                var page = new RegistrationPage()
                {
                    DataContext = context
                };
                // The lambda captures the calling page itself, so whatever navigation the back
                // action performs targets that existing page object rather than a new one.
                context.PreviosPageAction = previosPage.CreateNavigationAction(() => previosPage);
                return page;
            }
            catch (Exception err)
            {
                Logger.Error(err, $"{nameof(StartKktRegistration)} exception");
            }

            return null;
        }

        /// <summary>
        /// Запрос перехода на страницу перерегистрации ККТ
        /// </summary>
        /// <param name="previosPage">Текущая страница</param>
        /// <param name="kktHost">Хост с ККТ на которой будет происходить перерегистрация</param>
        public static Workflow.WorkflowPage StartKktReRegistration(Workflow.WorkflowPage previosPage, KktHostInfo kktHost)
        {
            try
            {
                if (previosPage == null)
                    throw new ArgumentNullException(nameof(previosPage));

                if (kktHost == null)
                    throw new ArgumentNullException(nameof(kktHost));

                // Same steps as registration, with the re-registration context and page.
                var context = new ReRegistratonWorkflowContext();
                context.KktHost = kktHost;
                var page = new ReRegistrationPage()
                {
                    DataContext = context
                };
                context.PreviosPageAction = previosPage.CreateNavigationAction(() => previosPage);
                return page;
            }
            catch (Exception err)
            {
                Logger.Error(err, $"{nameof(StartKktReRegistration)} exception");
            }

            return null;
        }

        /// <summary>
        /// Запрос перехода на страницу формирования чеков
        /// </summary>
        /// <param name="kktHost">Хост с ККТ на которой будут формироваться чеки</param>
        public static Workflow.WorkflowPage MakeReceipt(Workflow.WorkflowPage previosPage, KktHostInfo kktHost)
        {
            try
            {
                if (previosPage == null)
                    throw new ArgumentNullException(nameof(previosPage));

                if (kktHost == null)
                    throw new ArgumentNullException(nameof(kktHost));

                // No back action is attached to the receipt view model; previosPage is only
                // checked for null.
                var context = new ReceiptPageViewModel();
                context.KktHost = kktHost;
                return new ReceiptPage()
                {
                    DataContext = context
                };
            }
            catch (Exception err)
            {
                Logger.Error(err, $"{nameof(MakeReceipt)} exception");
            }

            return null;
        }

        /// <summary>
        /// Запрос перехода на страницу работы с кассирами
        /// </summary>
        public static Workflow.WorkflowPage ViewCashiers(Workflow.WorkflowPage previosPage)
        {
            try
            {
                if (previosPage == null)
                    throw new ArgumentNullException(nameof(previosPage));

                // previosPage is required to be non-null but is not otherwise used, and the
                // cashiers view model gets no back action.
                var vm = new CashiersViewModel();
                return new CashiersPage()
                {
                    DataContext = vm
                };
            }
            catch (Exception err)
            {
                Logger.Error(err, $"{nameof(ViewCashiers)} exception");
            }

            return null;
        }

        /// <summary>
        /// Запрос перехода на страницу закрытия ФН
        /// </summary>
        public static Workflow.WorkflowPage CloseFn(Workflow.WorkflowPage previosPage)
        {
            try
            {
                // CloseFn checks no arguments: with a null previosPage, the null-conditional
                // operator leaves PreviosPageAction null instead of failing.
                var vm = new CloseFnPageViewModel();
                var page = new CloseFnPage
                {
                    DataContext = vm,
                };
                vm.PreviosPageAction = previosPage?.CreateNavigationAction(() => previosPage);
                return page;
            }
            catch (Exception err)
            {
                Logger.Error(err, $"{nameof(CloseFn)} exception");
            }

            return null;
        }
    }
}
