/*
 * Names the class that Burn's managed host creates as the bootstrapper application.
 */
using System.Runtime.CompilerServices;
using Frontend.Burn;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(BurnBootstrapperApplication))]
[assembly: InternalsVisibleTo("Frontend.Tests")]
