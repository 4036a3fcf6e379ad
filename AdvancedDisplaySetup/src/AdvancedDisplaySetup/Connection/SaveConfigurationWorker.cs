/*
 * Saves an eye tracker's display area and its monitor settings on a background worker, then
 * reports the outcome through Completed. Start checks its inputs and caches them in fields, which
 * the worker thread reads later. The worker writes the display area to the tracker, with retries,
 * when its config is writable, and then stores the monitor id, the default tracker URL and the
 * mapping. A failed step sets _error to a localized message, and RaiseCompleted reports success
 * only when _error is still empty.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Tobii.Common.Logging;
using Tobii.EyeX.AdvancedDisplaySetup.DisplayHandling;
using Tobii.EyeX.AdvancedDisplaySetup.EyeTrackerConnection;
using Tobii.EyeX.Common;
using Tobii.EyeX.Config;
using Tobii.EyeX.Configuration.Common;
using Tobii.EyeX.Configuration.Common.EyeTrackerConnection;
using Tobii.EyeX.Configuration.Common.Localization;
using Tobii.StreamEngine.Net;

namespace Tobii.EyeX.AdvancedDisplaySetup.Connection
{
  public class SaveConfigurationWorker : DisposableBase
  {
    private readonly TetConfig.ITetConfigNativeMethods _nativeMethods;
    private readonly IConnectedEyeTrackerFactory _connectedEyeTrackerFactory;
    private readonly IConfigurationProvider _configurationProvider;
    private IBackgroundWorker _saveEyeTrackerAndMonitorInfoBackgroundWorker;
    /// <summary>
    /// Empty means success so far; either failing step sets it to a localized message, and
    /// RaiseCompleted reads it.
    /// </summary>
    private string _error;

    private CachedEyeTrackerData _eyeTrackerData;
    private PhysicalMonitorInstanceId _physicalMonitorInstanceId;
    private EyeTrackerToMonitorMapping _eyeTrackerToMonitorMapping;

    public event EventHandler<GenericEventArgs<bool>> Completed;

    public SaveConfigurationWorker(TetConfig.ITetConfigNativeMethods tetConfigNativeMethods,
      IConfigurationProvider configurationProvider, IConnectedEyeTrackerFactory connectedEyeTrackerFactory, IBackgroundWorkerFactory backgroundWorkerFactory)
    {
      _nativeMethods = tetConfigNativeMethods;
      _configurationProvider = configurationProvider;
      _connectedEyeTrackerFactory = connectedEyeTrackerFactory;

      // The handlers attached here are detached in Dispose; cancellation support is switched on so
      // Stop can request it.
      _saveEyeTrackerAndMonitorInfoBackgroundWorker = backgroundWorkerFactory.CreateLocalizableBackgroundWorker();
      _saveEyeTrackerAndMonitorInfoBackgroundWorker.DoWork += DoSavingTrackerAndMonitorInfo;
      _saveEyeTrackerAndMonitorInfoBackgroundWorker.RunWorkerCompleted += SaveEyeTrackerAndMonitorInfoCompleted;
      _saveEyeTrackerAndMonitorInfoBackgroundWorker.WorkerSupportsCancellation = true;
    }

    public void Start(CachedEyeTrackerData eyeTrackerData, PhysicalMonitorInstanceId monitorInstanceId, EyeTrackerToMonitorMapping monitorMapping)
    {
      // Reset first so a new run does not report the failure of a previous one.
      _error = string.Empty;

      if (eyeTrackerData == null)
      {
        throw new ArgumentNullException("eyeTrackerData");
      }

      if (monitorInstanceId == null)
      {
        throw new ArgumentNullException("monitorInstanceId");
      }

      if (monitorMapping == null)
      {
        throw new ArgumentNullException("monitorMapping");
      }

      _eyeTrackerData = eyeTrackerData;
      _physicalMonitorInstanceId = monitorInstanceId;
      _eyeTrackerToMonitorMapping = monitorMapping;

      if (string.IsNullOrEmpty(_eyeTrackerData.ModelName))
      {
        throw new InvalidOperationException("SaveConfigurationPageModel: Eye tracker model name is undefined.");
      }

      if (string.IsNullOrEmpty(_eyeTrackerData.ProductId))
      {
        throw new InvalidOperationException("SaveConfigurationPageModel: Eye tracker product id is undefined.");
      }

      if (_eyeTrackerData.EyeTrackerUrl == null)
      {
        throw new InvalidOperationException("SaveConfigurationPageModel: Eye tracker URI is undefined.");
      }
      
      // A DisplayArea equal to a default-constructed one counts as never set.
      if (_eyeTrackerToMonitorMapping.DisplayArea == new DisplayArea())
      {
        throw new InvalidOperationException("SaveConfigurationPageModel: DisplayArea is undefined.");
      }

      _saveEyeTrackerAndMonitorInfoBackgroundWorker.RunWorkerAsync();
    }

    public bool Stop()
    {
      // Cancellation is only requested here; the worker checks it between steps, so Completed can
      // still fire after Stop returns.
      if (_saveEyeTrackerAndMonitorInfoBackgroundWorker.IsBusy)
      {
        _saveEyeTrackerAndMonitorInfoBackgroundWorker.CancelAsync();
      }

      return true;
    }

    protected override void Dispose(bool disposeManaged)
    {
      if (_saveEyeTrackerAndMonitorInfoBackgroundWorker != null)
      {
        _saveEyeTrackerAndMonitorInfoBackgroundWorker.RunWorkerCompleted -= SaveEyeTrackerAndMonitorInfoCompleted;
        _saveEyeTrackerAndMonitorInfoBackgroundWorker.DoWork -= DoSavingTrackerAndMonitorInfo;
        _saveEyeTrackerAndMonitorInfoBackgroundWorker.Dispose();
        _saveEyeTrackerAndMonitorInfoBackgroundWorker = null;
      }
    }

    private void SaveEyeTrackerAndMonitorInfoCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Exceptions thrown out of the work method arrive here and set _error before RaiseCompleted
      // decides success.
      if (e.Error != null)
      {
        HandleSaveConfigurationsError(e.Error);
      }

      RaiseCompleted();
    }

    private void DoSavingTrackerAndMonitorInfo(object sender, DoWorkEventArgs e)
    {
      // Checked before each step, so a cancelled run skips the remaining writes.
      if (_saveEyeTrackerAndMonitorInfoBackgroundWorker.CancellationPending)
      {
        return;
      }

      // Eyetracker display area and configsnip only changed if the ET is not read-only
      if (_eyeTrackerData.IsXConfigWritable &&
          !StoreDisplayAreaToEyeTracker())
      {
        // Returning here skips the registry save, so the stored settings are not changed when the
        // tracker write fails.
        _error = LanguageResources.SaveConfiguration_MessageBody_ErrorEyeTrackerSetDisplayAreaException;

        return;
      }

      if (_saveEyeTrackerAndMonitorInfoBackgroundWorker.CancellationPending)
      {
        return;
      }

      SaveConfigurationsInRegistry();
    }

    private bool StoreDisplayAreaToEyeTracker()
    {
      var setWasSuccessful = true;

      // Up to five attempts, each failure followed by a one-second sleep; if all five fail, about
      // five seconds pass before false is returned.
      const int retryCounter = 5;
      for (var i = 0; i < retryCounter; i++)
      {
        // Reset at the start of each attempt so an earlier failure does not carry over.
        setWasSuccessful = true;

        try
        {
          using (var connectedEyeTracker = _connectedEyeTrackerFactory.CreateConnectedEyeTracker(_eyeTrackerData.EyeTrackerUrl))
          {
            // No connection counts as a failed attempt, and the ?. below skips the write.
            if (connectedEyeTracker == null)
            {
              setWasSuccessful = false;
            }

            // Write to the display area
            connectedEyeTracker?.SetDisplayArea(_eyeTrackerToMonitorMapping.DisplayArea);
          }
        }
        catch (TobiiApiException tobiiApiException)
        {
          var errorMessage = string.Format(CultureInfo.CurrentCulture, "PageFlow: TobiiApiException occurred while saving display area to eyetracker with uri {0} '{1}'.", _eyeTrackerData.EyeTrackerUrl, tobiiApiException);

          this.LogError(errorMessage);

          setWasSuccessful = false;
        }

        if (setWasSuccessful)
        {
          return true;
        }

        // Returning true stops the retries without setting _error; the caller then sees the
        // pending cancellation and returns, so Completed reports success.
        if (_saveEyeTrackerAndMonitorInfoBackgroundWorker.CancellationPending)
        {
          return true;
        }

        // Sleep for 1 seconds before continue
        Thread.Sleep(1000);
      }

      // Reached only after every attempt has failed, so this is false.
      return setWasSuccessful;
    }

    private void HandleSaveConfigurationsError(Exception ex)
    {
      // The message is built before the null check; with a null exception it is logged without an
      // exception object.
      var errorMessage = string.Format(CultureInfo.CurrentCulture, "PageFlow: Exception occurred while saving configration for eye tracker with Uri: {0}, '{1}'.", _eyeTrackerData.EyeTrackerUrl, ex);

      if (ex != null)
      {
        this.LogError(errorMessage, ex);
      }
      else
      {
        this.LogError(errorMessage);
      }

      _error = LanguageResources.SaveConfiguration_MessageBody_ErrorInternalError;
    }

    private void SaveConfigurationsInRegistry()
    {
      // Any exception from these three writes is logged and becomes the internal-error message;
      // writes that completed before the failing one are not undone.
      try
      {
        _configurationProvider.SetPhysicalMonitorInstanceId(_eyeTrackerData.EyeTrackerUrl, _physicalMonitorInstanceId);
        _configurationProvider.SetDefaultEyeTrackerUrl(_eyeTrackerData.EyeTrackerUrl);

        // The mapping is written last, through the native methods.
        _eyeTrackerToMonitorMapping.Save(_nativeMethods);
      }
      catch (ConfigurationException ex)
      {
        HandleSaveConfigurationsError(ex);
      }
      catch (InvalidOperationException ex)
      {
        HandleSaveConfigurationsError(ex);
      }
      catch (Exception ex)
      {
        HandleSaveConfigurationsError(ex);
      }
    }

    private void RaiseCompleted()
    {
      // The local copy keeps a handler that unsubscribes between the null check and the call from
      // causing a null invoke.
      var copy = Completed;
      if (copy != null)
      {
        // A run succeeds exactly when no step set an error message.
        bool isSuccess = string.IsNullOrEmpty(_error);

        copy(this, new GenericEventArgs<bool>(isSuccess));
      }
    }
  }
}
