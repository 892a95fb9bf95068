/*
 * Checks that a SecureInt32 keeps its value through +=, -=, ++ and comparisons with int and float.
 */
using Secure;
using Xunit;

public class SecureTests
{
	[Fact]
	public void SecureInt32KeepsItsValueThroughArithmetic()
	{
		SecureInt32 money = 100;
		money += 50;
		money -= 30;
		money++;
		Assert.True(money == 121);
		Assert.Equal(121, (int)money);
		Assert.True(money.Equals(new SecureInt32(121)));
		Assert.True(money >= 121f && money < 122);
	}
}
