/*
 * Finds interactors asynchronously by query or synchronously by identifier, and raises an event
 * carrying interactors when its cache is filled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tobii.EyeX.Framework;

namespace Tobii.EyeX.Client.Foundation
{
    public interface IInteractorLocator
    {
        string Id { get; }
        Task<QueryResult> FindInteractorsAsync(IQuery query);
        /// <summary>
        /// The out parameter comes first, ahead of the identifier being looked up.
        /// </summary>
        bool TryFindInteractor(out IInteractor interactor, string interactorId);
        event EventHandler<IEnumerable<IInteractor>> CacheFilled;
    }
}
