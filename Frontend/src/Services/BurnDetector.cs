/*
 * Runs the engine's detect phase synchronously and collects its events into a DetectionResult.
 * Detect creates a BurnDetectorSentinel that subscribes to the detect events, starts detection,
 * and blocks for up to ten seconds until DetectComplete sets the sentinel's handle. Each package
 * state is copied into the matching item of the manifest passed in, so that manifest object is
 * changed in place. Disposing the sentinel unsubscribes it, so events arriving after a timeout are
 * not recorded.
 */
using Frontend.Domain.Manifest;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Frontend.Services
{
    public sealed class BurnDetector
    {
        /// <summary>
        /// The wait limit is ten seconds. On timeout Detect returns Status -1 with no manifest,
        /// counts or version.
        /// </summary>
        private const int detectTimeoutMs = 10*1000;

        private readonly IBurnContext _context;

        public BurnDetector(IBurnContext context)
        {
            _context = context;
        }

        public DetectionResult Detect(BundleManifest manifest)
        {
            // Listen to the context
            using (var sentinel = new BurnDetectorSentinel(_context))
            {
                // Request the detection
                _context.Engine.Detect();

                // A ManualResetEvent stays signaled once set. If detection finishes before this
                // wait begins, WaitOne returns at once.
                if (sentinel.Handle.WaitOne(detectTimeoutMs))
                {
                    var result = new DetectionResult
                    {
                        Status = sentinel.Status,
                        Installed = sentinel.Installed,
                        PackageCount = sentinel.PackageCount,
                        Manifest = manifest,
                    };

                    // Set manifest item states
                    foreach (var package in sentinel.Packages)
                    {
                        // Packages the engine reports that have no manifest entry are ignored.
                        // Manifest entries the engine never reports keep their earlier State.
                        var item = manifest.Packages.FirstOrDefault(x => x.Package == package.Key);

                        if (item != null)
                        {
                            item.State = package.Value;
                        }
                    }

                    // Sum result packages
                    result.InstalledCount = sentinel.Packages.Count(x => x.Value == Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState.Present);
                    // InstalledCount, set just above, counts only Present packages, so reports of
                    // Present, Absent and Present give 2. InstalledVersion stays null if no
                    // related bundle was reported.
                    result.InstalledVersion = sentinel.InstalledVersion;

                    return result;
                }

                // The timeout result leaves Manifest null and Installed false.
                return new DetectionResult { Status = -1 };
            }
        }
    }

    internal sealed class BurnDetectorSentinel : IDisposable
    {
        private readonly IBurnContext _context;

        public BurnDetectorSentinel(IBurnContext context)
        {
            this._context = context;

            this.Handle = new ManualResetEvent(false);
            // Package ids are compared ordinally, so ids that differ only in case are separate
            // keys.
            this.Packages = new Dictionary<string, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState>(StringComparer.Ordinal);

            this._context.DetectPackageComplete += this.ContextOnDetectPackageComplete;
            this._context.DetectBegin += this.ContextOnDetectBegin;
            this._context.DetectComplete += this.ContextOnDetectComplete;
            this._context.DetectRelatedBundle += this.ContextRelatedBundle;
        }

        public ManualResetEvent Handle { get; }
        public bool Installed { get; set; }
        public int PackageCount { get; set; }
        public int Status { get; set; }
        public Dictionary<string, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.PackageState> Packages { get; }
        public Version InstalledVersion { get; set; }

        private void ContextRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // Each related bundle overwrites the previous value, so when several are reported the
            // last one wins.
            InstalledVersion = e.Version;
        }

        public void Dispose()
        {
            this._context.DetectPackageComplete -= this.ContextOnDetectPackageComplete;
            this._context.DetectBegin -= this.ContextOnDetectBegin;
            this._context.DetectComplete -= this.ContextOnDetectComplete;
            this._context.DetectRelatedBundle -= this.ContextRelatedBundle;
            this.Handle.Dispose();
        }

        private void ContextOnDetectBegin(object sender, DetectBeginEventArgs e)
        {
            // Resetting here clears state left over in case the engine starts another detection
            // while the sentinel is still subscribed.
            this.Status = 0;
            this.PackageCount = e.PackageCount;
            this.Installed = e.Installed;
            this.Packages.Clear();
            this.Handle.Reset();
        }

        public void ContextOnDetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            // Add throws if the same package id is reported twice in one detection pass.
            this.Packages.Add(e.PackageId, e.State);
        }

        private void ContextOnDetectComplete(object sender, DetectCompleteEventArgs e)
        {
            this.Status = e.Status;
            // Status is assigned before Set, so the thread waiting in Detect reads the final
            // status.
            this.Handle.Set();
        }
    }
}
