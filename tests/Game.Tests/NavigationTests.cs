/*
 * Reads route XML with Route.Deserialize and samples positions along the result. The test expects
 * a point without WSCenter to be left out of the path and a route with a non-numeric type to yield
 * no entry.
 */
using System.Collections.Generic;
using Navigation;
using UnityEngine;
using Xunit;

public class NavigationTests
{
	/// <summary>
	/// Four Point elements, of which Point_2 has no WSCenter; the second route's type "x" is not a
	/// number.
	/// </summary>
	const string Routes = "<Routes>"
		+ "<Route type=\"0\" subtype=\"1\" start=\"(0.0, 0.0, 0.0)\" end=\"(0.0, 0.0, 200.0)\">"
		+ "<Point_0 WSCenter=\"(0.0, 0.0, 0.0)\" WSNormal=\"(0.0, 1.0, 0.0)\" WSForward=\"(0.0, 1.0, 0.0)\" CAngle=\"0\" />"
		+ "<Point_1 WSCenter=\"(0.0, 0.0, 100.0)\" WSNormal=\"(0.0, 1.0, 0.0)\" WSForward=\"(0.0, 1.0, 0.0)\" CAngle=\"0\" />"
		+ "<Point_2 WSNormal=\"(0.0, 1.0, 0.0)\" WSForward=\"(0.0, 1.0, 0.0)\" CAngle=\"0\" />"
		+ "<Point_3 WSCenter=\"(0.0, 0.0, 200.0)\" WSNormal=\"(1.0, 0.0, 0.0)\" WSForward=\"(0.0, 1.0, 0.0)\" CAngle=\"0\" />"
		+ "</Route>"
		+ "<Route type=\"x\" start=\"(0.0, 0.0, 0.0)\" end=\"(0.0, 0.0, 0.0)\" />"
		+ "</Routes>";

	[Fact]
	public void RoutesAreReadByTypeAndSampledTowardsTheNextPoint()
	{
		Dictionary<RouteType, List<Route>> routes = Route.Deserialize(Routes);

		Route route = Assert.Single(Assert.Single(routes).Value);
		Assert.Equal(3, route.path.Length);
		Assert.Equal(new Vector3(0, 0, 200), route.EndPoint);

		PointInfo target = null;
		int index = 0;
		// (5, 0, 95) lies nearest the point at (0, 0, 100); index moves to 2, the next point
		// along, and is carried between calls by ref.
		Vector3 nearest = route.SampleToPath(new Vector3(5, 0, 95), ref target, ref index);
		Assert.Equal(new Vector3(0, 0, 100), nearest);
		Assert.Equal(2, index);
		Assert.Equal(new Vector3(0, 1, 0), route.GetNormal(index));

		// Near the end, at z = 199, the index stays 2, the last of the three points, rather than
		// running past it.
		route.SampleToPath(new Vector3(0, 0, 199), ref target, ref index);
		Assert.Equal(2, index);
	}
}
