using UnityEngine;
using Xunit;

public class LookTests
{
	[Fact]
	public void ClampAngleWrapsOnceThenClamps()
	{
		Assert.Equal(10f, MouseLook.ClampAngle(370, -360, 360), 3);
		Assert.Equal(-10f, MouseLook.ClampAngle(-370, -360, 360), 3);
		Assert.Equal(60f, MouseLook.ClampAngle(80, -60, 60));
		Assert.Equal(-60f, MouseLook.ClampAngle(-420, -60, 60));
	}
}
