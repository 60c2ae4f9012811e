/*
 * Switches the form between a running state and an idle state, and applies URL filters to the
 * embedded browser. LockUiForRun disables the input controls, shows the progress bar, turns the
 * process button into Stop and starts both save timers. ResetUiAfterRun re-enables the controls,
 * stops the timers and saves the session with a new UTC timestamp. RefreshControlStates calls
 * LockUiForRun only when the session's last process equals the stop key, and then calls GetDetail.
 */
using System;
using System.Linq;

using Newtonsoft.Json;

using Obsalin;
using Sunny.UI;

using Microsoft.Web.WebView2.Core;

using Obsalin.Scrap.Common;
using Mapster;

namespace Obsalin
{
    public partial class FrmYellosaCoZa : FrmWithCallBack
    {
        private void RefreshControlStates()
		{
            BtnContinue.Visible = false;

            // GetDetail runs only after the controls are locked, so the form is already in its
            // running state while it works.
            if (Session.LastProcess == Cfg.keyLastProcesStop)
            {
                LockUiForRun();
                GetDetail();
            }
        }

        private void LockUiForRun()
        {
            /* Form Action Properties */
            Category.Enabled = false;

            LimitResults.Enabled = false;            
            SaveToList.Enabled = false;

            BtnOtherOptions.Enabled = false;
            BtnActions.Enabled = false;

            Progres.Visible = true;

            /* Process Action Properties */
            BtnExportToExcel.Visible = false;

            Session.IsProcessing = true;
            Session.IsStopScroll = true;

            BtnProses.Text = BaseConfig<TranslationText>.Current.Stop;
            BtnProses.Enabled = true;

            timerSaveSetting.Enabled = true;
            timerSaveToDb.Enabled = true;
        }

        private void ResetUiAfterRun()
		{
            /* Form Action Properties */
            Session.IsStopScroll = false;
            Session.IsProcessing = false;

            Category.Enabled = true;

            LimitResults.Enabled = true;
            SaveToList.Enabled = true;
            BtnAddList.Enabled = true;
            BtnRefreshList.Enabled = true;

            BtnOtherOptions.Enabled = true;
            BtnActions.Enabled = true;

            BtnProses.Text = BaseConfig<TranslationText>.Current.Start;
            BtnProses.Enabled = true;

            Progres.Visible = false;
            // Export is offered only when results exist; with zero results the button stays
            // hidden.
            BtnExportToExcel.Visible = Result.Datas.Count > 0;

            /* Process Action Properties */
            timerSaveSetting.Enabled = false;
            timerSaveToDb.Enabled = false;

            // The timestamp is set before SaveSession, so the saved session records the time of
            // this reset.
            Session.LastUpdate = DateTime.UtcNow;
            SaveSession(false);
        }

        private void IncrementProgress()
		{
            Progres.Value = Progres.Value + 1;
		}    

        private void HideWaitingIndicator() 
		{
            TimerWaiting.Stop();
            Waiting.Visible = false;
        }

        private void ApplyFilterUrls()
		{
            if(string.IsNullOrEmpty(Session.Config.FilterUrls) == false) 
            {
                // StringSplitOptions.None keeps empty entries, so "a\nb\n" yields three filters,
                // the last one empty.
                string[] filterUrls = Session.Config.FilterUrls.Split("\n", StringSplitOptions.None);

                Browser.InitFilterUrl(filterUrls, CoreWebView2WebResourceContext.All);
            }
		}
    }    
}
