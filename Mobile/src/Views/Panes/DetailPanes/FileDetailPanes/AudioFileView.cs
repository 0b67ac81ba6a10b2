/*
 * Shows an audio player pane with track title, track label and position text, plus previous, play,
 * pause, stop and next buttons. One of the two InitAsync overloads must run first: each fetches a
 * player from the audio player service on a background task, subscribes to its property changes,
 * then builds the toolbar and layout. The overload with a file list also loads the player with the
 * playable files and a start index. Labels and button visibility are data-bound to the player, and
 * the button commands forward to it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using SharedClasses.DependencyResolver;
using SharedClasses.Properties;
using MobileInterfaces;
using SharedClasses;
using Mobile;
using Mobile.Controls;
using Mobile.Extensions;
using Mobile.Interfaces;
using Mobile.MobileDependencyServices;
using Mobile.ViewModels;
using Mobile.Styles;

namespace Mobile.Views.Panes.DetailPanes.FileDetailPanes
{
    class AudioFileView : BaseFileDetailPane, IAudioFileView
    {
        /// <summary>
        /// Null until an InitAsync call sets it; CurrentFile and the stop, pause, previous and next
        /// handlers check for that.
        /// </summary>
        IAudioPlayer audioPlayer;
        /// <summary>
        /// Resolved once when the pane is constructed and used by both InitAsync paths to fetch the
        /// player.
        /// </summary>
        IAudioPlayerServiceManager audioPlayerServiceInterface = DependencyResolver.Resolver.Resolve<IAudioPlayerServiceManager>();

        public AudioFileView(ISession session, Color backgroundColor, BaseViewModel parent) :
            base(session, backgroundColor, parent)
        {
        }

        /// <summary>
        /// Falls back to an empty string while there is no player, since CurrentFile is then null.
        /// </summary>
        public override string Title
        {
            get
            {
                if (CurrentFile != null)
                {
                    return CurrentFile.Title;
                }
                return string.Empty;
            }
        }

		/// <summary>
		/// Builds a new FolderFileNodeViewModel around the player's current track on every read, so
		/// callers get a fresh wrapper rather than a stored one.
		/// </summary>
		protected override FolderFileNodeViewModel CurrentFile
		{
			get
			{
				if (audioPlayer != null)
				{
					return new FolderFileNodeViewModel(Session, audioPlayer.CurrentAudioTrack);
				}
				return null;
			}
		}

        protected override void OpenClicked() { }

		/// <summary>
		/// Relays a TrackTitle change as a change of Title, so anything bound to the pane's Title
		/// shows the new track.
		/// </summary>
		void OnAudioPlayerPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TrackTitle")
            {
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Filters allFiles to those with OpenInAudioView and passes the position of
        /// allFiles[curInd] within that filtered array. Example: files [text, songA, songB] with
        /// curInd 2 give playables [songA, songB] and start index 1; if the chosen file is not
        /// playable, Array.IndexOf yields -1. curInd must be a valid position in allFiles, or
        /// ElementAt throws.
        /// </summary>
        internal async Task InitAsync(int curInd, System.Collections.Generic.IEnumerable<FolderFileNodeViewModel> allFiles)
        {
            audioPlayer = await Task.Run(GetAP);
            audioPlayer.PropertyChanged += OnAudioPlayerPropertiesChanged;

            var playables = allFiles.Where((n) => n.OpenInAudioView).ToArray();
            await audioPlayer.InitAsync(Session, playables, Array.IndexOf(playables, allFiles.ElementAt(curInd)));


            // The toolbar is built before InitLayout because the layout places Toolbar.View and
            // calls Toolbar.UpdateButtons.
            BuildToolbar(ToolbarControl.ToolbarButtonType.OpenButton);
            InitLayout();

        }
            
        /// <summary>
        /// Attaches to the player the service returns without calling its InitAsync, so no file
        /// list or start index is given.
        /// </summary>
        internal async Task InitAsync()
        {
            audioPlayer = await Task.Run(GetAPS);
            audioPlayer.PropertyChanged += OnAudioPlayerPropertiesChanged;
            BuildToolbar(ToolbarControl.ToolbarButtonType.OpenButton);
            InitLayout();
        }

        void OnStopClicked()
        {
            if (audioPlayer != null)
            {
                audioPlayer.Stop();
            }
        }

        void OnPauseClicked()
        {
            if (audioPlayer != null)
            {
                audioPlayer.Pause();
            }   
        }

        /// <summary>
        /// Asks the session for storage access to the current track's Id, then hands that result to
        /// the player to start playback.
        /// </summary>
        async void OnPlayClicked()
        {
            var file = await Session.GetStorageAccessAsync(CurrentFile.Id);
            await audioPlayer.PlayAsync(file);   
        }

        async void OnPrevClicked()
        {
            if (audioPlayer != null)
                await audioPlayer.PreviousAsync();
        }

        async void OnNextClicked()
        {
            if (audioPlayer != null)
                await audioPlayer.NextAsync();
        }

        /// <summary>
        /// Each button's visibility is bound to a player property: play shows while
        /// IsStoppedOrPaused, pause and stop while IsPlaying, previous and next while CanSkip.
        /// Setting each BindingContext to audioPlayer lets those bindings resolve, so this must run
        /// after audioPlayer is assigned.
        /// </summary>
        void InitLayout()
        {
            var mm = DependencyResolver.Resolver.Resolve<IMetrics>();
            var nextButton = (IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>();
            nextButton = nextButton.SetProperties("iconbutton_skipnext.png", TranslationGetter.Get("Skip"), new Command(OnNextClicked));
			nextButton.View.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "CanSkip");
            nextButton.View.BindingContext = audioPlayer;
            var prevButton = (IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>();
            prevButton = prevButton.SetProperties("iconbutton_skipprev.png", TranslationGetter.Get("Previous"), new Command(OnPrevClicked));
			prevButton.View.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "CanSkip");
            prevButton.View.BindingContext = audioPlayer;
            var playButton = (IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>();
            playButton = playButton.SetProperties("iconbutton_play.png", TranslationGetter.Get("Play"), new Command(OnPlayClicked));
			playButton.View.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "IsStoppedOrPaused");
            playButton.View.BindingContext = audioPlayer;
            var pauseButton = (IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>();
            pauseButton = pauseButton.SetProperties("iconbutton_pause.png", TranslationGetter.Get("Pause"), new Command(OnPauseClicked));
			pauseButton.View.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "IsPlaying");
            pauseButton.View.BindingContext = audioPlayer;
            var stopButton = (IIconOnlyButton)DependencyResolver.Resolver.Resolve<IIconOnlyButtonControl>();
            stopButton = stopButton.SetProperties("iconbutton_stop.png", TranslationGetter.Get("Stop"), new Command(OnStopClicked));
			stopButton.View.SetBinding(Xamarin.Forms.View.IsVisibleProperty, "IsPlaying");
            stopButton.View.BindingContext = audioPlayer;

            var playerButtonLayout = new StackLayout
            {
                Padding = mm.DefaultPadding,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = mm.ToolbarHeight,
                Spacing = mm.DefaultSpacing,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    prevButton.View,
                    playButton.View,
                    pauseButton.View,
                    stopButton.View,
                    nextButton.View
                }
            };

            // One text color derived from the pane background is shared by all three labels.
            var titleTextColor = BackgroundColor.TitleTextColorForThisBackground();

            var titleLabel = new BaseLabel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                YAlign = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                FontSize = FontSizes.VeryLarge,
				TextColor = titleTextColor
            };
            // The three labels bind to TrackTitle, TrackLabel and PositionAndComplete on the
            // player, so their text follows its change notifications.
            titleLabel.SetBinding(Label.TextProperty, "TrackTitle");
            titleLabel.BindingContext = audioPlayer;
            var trackLabel = new BaseLabel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center,
				TextColor = titleTextColor,
                YAlign = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                FontSize = FontSizes.VeryLarge,
            };
            trackLabel.SetBinding(Label.TextProperty, "TrackLabel");
            trackLabel.BindingContext = audioPlayer;
            var positionLabel = new BaseLabel
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                YAlign = TextAlignment.Center,
				TextColor = titleTextColor,
                XAlign = TextAlignment.Center,
                FontSize = FontSizes.VeryLarge,
            };
            positionLabel.SetBinding(Label.TextProperty, "PositionAndComplete");
            positionLabel.BindingContext = audioPlayer;

            // Content is replaced through IUIThread so the visual tree is changed on the UI
            // thread; it stacks the labels, then the buttons, then the toolbar at the bottom.
            DependencyResolver.Resolver.Resolve<IUIThread>().Invoke(() =>
                {
                    Content = new StackLayout
                    {
                        Padding = new Thickness(0, 0, 0, 0),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Spacing = mm.DefaultSpacing,
                        Children =
                    {
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Padding = mm.DefaultPadding,
                        Spacing = mm.DefaultSpacing,
                        Children =
                        {
                            titleLabel,
                            trackLabel,
                            positionLabel
                        }
                    },
                    new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Padding = mm.DefaultPadding,
                        Spacing = mm.DefaultSpacing,
                        Children =
                        {
                            playerButtonLayout
                        }
                    },
                    Toolbar.View
                    }
                    };
                });
            Toolbar.UpdateButtons();
        }

        /// <summary>
        /// GetAP and GetAPS make the same service call, each serving as the Task.Run target of one
        /// InitAsync overload.
        /// </summary>
        IAudioPlayer GetAP()
        {
            return audioPlayerServiceInterface.GetAudioPlayer();
        }

        IAudioPlayer GetAPS()
        {
            return audioPlayerServiceInterface.GetAudioPlayer();
        }
    }
}
