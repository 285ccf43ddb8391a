/*
 * Refreshes the favourite comics of a shared collection concurrently and reports progress through
 * events. StartRefresh awaits BackgroundRefresh, which starts ProcessAComic for each favourite
 * whose NeedsRefresh is set, waits for all of them, then raises RefreshFinished. Each comic raises
 * RefreshedAComic twice: once with Updating before CalculateLatestEpisodeAsync, and once with the
 * comic's own Status after it. If that work throws, RefreshFailed is raised with Failed instead.
 * ResetLastRefreshDates sets LastUpdated to DateTime.MinValue on every favourite.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WebcomiXLibrary.Models
{
    public class StatusRefresher
    {
        public event EventHandler RefreshFinished;
        public event EventHandler RefreshFailed;
        public event EventHandler<ComicStatusArgs> RefreshedAComic;

        public ComicCollection ComicCollection { get; set; }

        public StatusRefresher(ComicCollection comicCollection)
        {
            ComicCollection = comicCollection;
        }

        public async Task<bool> StartRefresh()
        {
            return await BackgroundRefresh();
        }

        private  async Task<bool> BackgroundRefresh()
        {
            //refresh all 
            if (ComicCollection.FavouritesComicsList.Count > 0)
            {
                // The tasks are collected so the comics refresh concurrently rather than one after
                // another. Each task catches exceptions from its own refresh work and returns
                // false, so one comic failing does not stop the others.
                List<Task<bool>> refreshes = new List<Task<bool>>();
                foreach (GenericComic comic in ComicCollection.FavouritesComicsList)
                {
                    if (comic.NeedsRefresh)
                    {
                        //refresh
                        refreshes.Add(ProcessAComic(this,comic));

                    }
                }

                await Task.WhenAll(refreshes);
                
                // This is raised whenever the list is non-empty, even if no comic needed
                // refreshing and WhenAll received no tasks. An empty list returns true without
                // raising it.
                OnRefreshFinished(EventArgs.Empty);
            }
            return true;
        }

        private async Task<bool> ProcessAComic(StatusRefresher instance,GenericComic comic)
        {
            bool rc = false;
            try
            {
                var latestStatus = BuildComicStatusArgs(comic, ComicStatus.Updating);
                instance.OnRefreshedAComic(latestStatus);
                await comic.CalculateLatestEpisodeAsync();
                // The args are rebuilt after the await so that Latest and Status reflect the
                // values CalculateLatestEpisodeAsync left on the comic.
                latestStatus = BuildComicStatusArgs(comic,comic.Status);
                instance.OnRefreshedAComic(latestStatus);
                rc = true;
            }
            catch(Exception)
            {
                // The args carry Failed together with the comic's values as they stood when the
                // exception hit, and rc stays false.
                ComicStatusArgs ca = BuildComicStatusArgs(comic, ComicStatus.Failed);
                instance.OnRefreshFailed(ca);
            }

            return rc;
        }

        private static ComicStatusArgs BuildComicStatusArgs(GenericComic comic, ComicStatus status)
        {
            return new ComicStatusArgs()
            {
                Latest   = comic.LatestValue,
                Status   = status,
                ComicId  = comic.Id,
                Name     = comic.Name
            };
        }

        protected void OnRefreshFinished(EventArgs e)
        {
            RefreshFinished?.Invoke(this, e);
        }

        protected void OnRefreshFailed(EventArgs e)
        {
            RefreshFailed?.Invoke(this, e);
        }

        protected void OnRefreshedAComic(ComicStatusArgs ca)
        {
            RefreshedAComic?.Invoke(this, ca);
        }

        public void ResetLastRefreshDates()
        {
            if (ComicCollection.FavouritesComicsList.Count > 0)
            {
                foreach (GenericComic comic in ComicCollection.FavouritesComicsList)
                {
                    comic.LastUpdated = DateTime.MinValue;
                }
            }
        }
    }
}
