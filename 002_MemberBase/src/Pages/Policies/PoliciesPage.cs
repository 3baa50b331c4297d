/*
 * A list page that shows PolicyCell rows through AsyncBaseListViewPage and adds nothing else.
 */
using App.Platform.Ioc;
using Member.Base.Cells;

namespace Member.Base.Pages.Policies
{
	[Provides(typeof(PoliciesPage))]
	public class PoliciesPage: AsyncBaseListViewPage<PolicyCell>
	{
    }
}
