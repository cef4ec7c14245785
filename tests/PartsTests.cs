using System.Linq;
using EnergyBarToolkit;
using UnityEngine;
using Xunit;

public class PartsTests : Play
{
	[Fact]
	public void Job25_PoolReusesAnObjectRestarted()
	{
		Start("DIFICULTY=1");
		GameObject prefab = All<SpawnerEnemies>()[0].prefabs[0];
		GameObject asteroid = GameObjectUtil.Instantiate(prefab, Vector3.zero);
		Do("wait 0.1");
		asteroid.GetComponent<SetHealth>().ReduceHealth(20);
		EnergyBar bar = asteroid.GetComponent<EnergyBarSpawnerUGUI>().instance.GetComponent<EnergyBar>();
		Assert.Equal(70, bar.valueCurrent);
		GameObjectUtil.Destroy(asteroid);
		Assert.False(asteroid.activeSelf);

		Assert.Same(asteroid, GameObjectUtil.Instantiate(prefab, new Vector3(1f, 2f, 0f)));
		Assert.True(asteroid.activeSelf);
		Assert.Equal(100, bar.valueCurrent);
		Assert.Equal(2f, asteroid.transform.position.y);
		Sprite sprite = asteroid.GetComponent<SpriteRenderer>().sprite;
		Assert.Contains(sprite, prefab.GetComponent<Obstacle>().sprites);
		Assert.Equal(sprite.bounds.size.x, asteroid.GetComponent<BoxCollider2D>().size.x);
	}
}
