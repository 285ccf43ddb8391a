/*
 * Builds the grouped, searchable library list. SearchCommand stores the query and calls
 * SearchAndSortComics. That method filters App.ComicCollection.LibraryComicsList by SearchString,
 * sorts and groups it by SortSegment, and replaces ComicsGrouped with Grouping collections that
 * carry each group's header key. SortSegment and SearchString raise no notification, so the list
 * changes only when SearchAndSortComics is called. The heart and info commands act on the tapped
 * comic: one toggles it as a favourite through App, the other raises ShowInfoPage so a page can
 * open the info screen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.ComponentModel;
using WebcomiXLibrary.Models;

namespace App1.ViewModels
{
    /// <summary>
    /// Adding through the protected Items list fills the collection at construction without raising
    /// CollectionChanged for each item.
    /// </summary>
    public class Grouping<TK, T> : ObservableCollection<T>
    {
        public TK Key { get; private set; }

        public Grouping(TK key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }

    /// <summary>
    /// Payload for ShowInfoPage; that event is a plain EventHandler, so subscribers must cast the
    /// EventArgs to this type to reach Comic.
    /// </summary>
    public class InfoPageEventArgs: EventArgs
    {
        public GenericComic Comic { get; set; }
    }

    public class LibraryViewModel : BaseViewModel
    {
        ObservableCollection<Grouping<string, GenericComic>> comicsGrouped;

        public string SearchString { get; set; } = "";

        public int SortSegment { get; set; }

        public event EventHandler ShowInfoPage;
        protected virtual void OnShowInfoPage(InfoPageEventArgs i)
        {
            ShowInfoPage?.Invoke(this, i);
        }

        public ObservableCollection<Grouping<string, GenericComic>> ComicsGrouped
        {
            get
            {
                return comicsGrouped;
            }
            set
            {
                comicsGrouped = value;
                OnPropertyChanged(nameof(ComicsGrouped));
            }
        }

        public LibraryViewModel()
        {
            HelpMessage = "This is a list of all the comics in the app.  You can sort it in a number of ways by tapping the filter at the top.  The heart adds it to your favourites and the info button gives you more details about the comic.";
        }

        public ICommand SearchCommand
        {
            get
            {
                return new Command<string>((string query) =>
                {
                    SearchString = query;
                    SearchAndSortComics();
                });
            }
        }

        public void SearchAndSortComics()
        {
            IEnumerable<Grouping<string, GenericComic>> groupedComics = new List<Grouping<string, GenericComic>>();
            IEnumerable<GenericComic> SearchedComics = new List<GenericComic>();

            // A null or empty search returns the whole library list. Otherwise a comic is kept
            // when its Name or Description contains the text, ignoring case under the current
            // culture. Example: "dra" keeps a comic named "Hydra".
            if (string.IsNullOrEmpty(SearchString))
            {
                SearchedComics = App.ComicCollection.LibraryComicsList;
            }
            else
            {
                SearchedComics = App.ComicCollection.LibraryComicsList.Where(c => c.Name.IndexOf(SearchString, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                                                c.Description.IndexOf(SearchString, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
            }

            if (SearchedComics !=null)
            {
                try
                {
                    // SortSegment is cast to SortOrder; a value matching none of the four cases
                    // leaves groupedComics as the empty list, so the view shows no groups.
                    switch ((SortOrder)SortSegment)
                    {
                        case SortOrder.Name:
                            // LINQ group by keeps groups in order of first appearance, so groups
                            // follow the name order and items inside each group stay sorted by
                            // Name.
                            groupedComics = from comic in SearchedComics.OrderBy(comic => comic.Name)
                                            group comic by comic.SortName into comicGroup
                                            select new Grouping<string, GenericComic>(comicGroup.Key, comicGroup);
                            break;
                        case SortOrder.Genre:
                            groupedComics = from comic in SearchedComics.OrderBy(comic => comic.Name)
                                            group comic by comic.SortCategory into comicGroup
                                            select new Grouping<string, GenericComic>(comicGroup.Key, comicGroup);
                            // Only the genre grouping is reordered by key; the year and new
                            // groupings keep the first-appearance order from their own sort.
                            groupedComics = groupedComics.OrderBy(c => c.Key);
                            break;
                        case SortOrder.Year:
                            groupedComics = from comic in SearchedComics.OrderBy(comic => comic.YearStarted)
                                            group comic by comic.SortYear into comicGroup
                                            select new Grouping<string, GenericComic>(comicGroup.Key, comicGroup);
                            break;
                        case SortOrder.New:
                            // Descending on a bool puts comics with IsNewlyAdded true first, so
                            // their SortNew group comes first.
                            groupedComics = from comic in SearchedComics.OrderByDescending(comic => comic.IsNewlyAdded)
                                            group comic by comic.SortNew into comicGroup
                                            select new Grouping<string, GenericComic>(comicGroup.Key, comicGroup);

                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Assigning a new collection raises the ComicsGrouped notification, so the view
            // rebinds to the whole list at once.
            ComicsGrouped = new ObservableCollection<Grouping<string, GenericComic>>(groupedComics);
        }

        public Command FaveComicCommand
        {
            get
            {
                return new Command(async (object c) =>
                {
                    // A parameter that is not a GenericComic reaches ToggleFavourites as null.
                    await App.ToggleFavourites(c as GenericComic);
                });
            }
        }
        public Command InfoCommand
        {
            get
            {
                return new Command(async (object c) =>
                {
                    GenericComic comic = c as GenericComic;
                    OnShowInfoPage(new InfoPageEventArgs
                    {
                        Comic = comic
                    });
                });
            }
        }
    }
}
