// Stand-ins for the three interfaces of the shared common library that the TimeLine's class header
// names. Nothing in the control calls a member of them, so they are declared empty.
namespace Janus.Windows.Common
{
	public interface IJanusControl
	{
	}

	public interface IJanusFieldOwner
	{
	}
}

namespace Janus.Windows.Common.Layouts
{
	public interface IJanusXmlLayoutsSupport
	{
	}
}
