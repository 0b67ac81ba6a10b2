/*
 * Image pager obtained as a dependency service, whose Create method builds a pager over an array
 * of file nodes that starts at the given index.
 */
using System;
using System.ComponentModel;
using Mobile.Interfaces;
using Mobile.ViewModels;
using MobileInterfaces;
using SharedClasses.DependencyResolver;
namespace Mobile.MobileDependencyServices
{
    internal interface IImageViewPagerControl:  IImageViewPager, INotifyPropertyChanged, IDependencyService
    {
        IImageViewPagerControl Create(FolderFileNodeViewModel[] node, int index, ISession session);


        FolderFileNodeViewModel[] Nodes { get; }
        Xamarin.Forms.View View { get; }
        /// <summary>
        /// Write-only, so the caller supplies the tap action but cannot read it back.
        /// </summary>
        Action TapHandler { set; }
    }
}
