// Short names the sources write for namespaces.
global using DependencyResolver = SharedClasses.DependencyResolver;
global using Properties = SharedClasses.Properties;
global using ToolbarControl = Mobile.Controls.ToolbarControl;
// Names the sources write for FolderFileNode.FolderFileNodeType.
global using FilesFoldersTypes = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType;
global using FolderFileType = BaseServer.TransportObjects.FilesFolders.FolderFileNode.FolderFileNodeType;

// Namespaces that the sources import but that hold no type this project uses.
namespace BaseServer.Core.Communication { }
namespace BaseServer.Core.TL.Helper.Protocol { }
namespace BaseServer.Core.Settings { }
namespace BaseServer.Enhancements { }
namespace BaseServer.MetaDataTypes { }
namespace BaseServer.TransportObjects.Datasets { }
namespace BaseServer.TransportObjects.Operations.Responses { }
namespace BaseServer.TransportObjects.Storage { }
namespace Mobile.Controls.ExtendedLabels { }
namespace Mobile.Controls.GenericLabels { }
namespace Mobile.Controls.Labels { }
namespace Mobile.Controls.Views { }
namespace Mobile.Media.Buttons { }
namespace Mobile.Media.Jukebox { }
namespace Mobile.Media.SlideShow.Settings { }
namespace Mobile.MobileDependencyServices.ContentPreviewer { }
namespace Mobile.Themes.Icons { }
namespace Mobile.ViewModels.EventArgsObjects { }
namespace Mobile.ViewModels.Rows { }
namespace Mobile.Views.Base { }
namespace Mobile.Views.Cells.MenuCells { }
namespace Mobile.Views.Custom { }
namespace Mobile.Views.Layouts.DetailLayout { }
namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes.BaseClasses { }
namespace MobileInterfaces.Enums { }
namespace SharedClasses.DependencyServices { }
namespace SharedClasses.Entities { }
namespace SharedClasses.MCrypt { }
namespace SharedClasses.Other { }
namespace SharedClasses.Platform { }
namespace SharedClasses.RestTransportObjects.APIv1.Device { }
namespace SharedClasses.TransportObjects { }
namespace SharedClasses.Utilities { }
