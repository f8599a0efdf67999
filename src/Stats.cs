/*
 * Keeps a creature's attributes as Stat blocks and its skills as Competence pairs, with level, XP
 * and unspent points. StatsUpdated resets the maximum of all eight Stat fields to their base and
 * clamps current values, so it has to run after a base changes. MaxLife fills life to vie.max as
 * last computed, so it belongs after StatsUpdated. CalculeXP turns gathered XP into levels and
 * points, and Depop removes the whole object.
 */
using UnityEngine;

[System.Serializable]
public class Stat
{
	public int bBase;

	public int cur;

	public float max;

	/// <summary>
	/// max follows bBase, and cur stays within it.
	/// </summary>
	public virtual void Calcule()
	{
		max = bBase;
		// With bBase 140 and cur 200, max becomes 140 and cur 140; a lower cur is left as it is.
		if (cur > max) cur = (int)max;
	}
}

[System.Serializable]
public class Competence
{
	public int @base;

	public int progress;
}

[System.Serializable]
public class Stats : MonoBehaviour
{
	public Vector3 initPos;

	public float respawnRotY;

	public string mapRespawn;

	public float respawnAmbient;

	public int level;

	public int levelProgression;

	public int ptsStats;

	/// <summary>
	/// x: the XP gathered toward the next level; y: what that level needs.
	/// </summary>
	public Vector2 xp;

	public Stat vie = new Stat();
	public Stat mana = new Stat();
	public Stat vitality = new Stat();
	public Stat force = new Stat();
	public Stat dex = new Stat();
	public Stat agi = new Stat();
	public Stat magie = new Stat();
	public Stat resPoison = new Stat();

	public Competence sansArmure = new Competence();
	public Competence armureLegere = new Competence();
	public Competence armureIntermediaire = new Competence();
	public Competence armureLourde = new Competence();
	public Competence parade = new Competence();
	public Competence mainsNues = new Competence();
	public Competence lame = new Competence();
	public Competence baton = new Competence();
	public Competence contondant = new Competence();
	public Competence piquant = new Competence();
	public Competence arc = new Competence();
	public Competence lancer = new Competence();
	public Competence arcane = new Competence();
	public Competence reparation = new Competence();
	public Competence esquive = new Competence();

	/// <summary>
	/// The next level needs 100 XP more than the last, and gives 5 stat points.
	/// </summary>
	public virtual void CalculeXP()
	{
		xp.y = (level + 1) * 100;
		// Leftover XP carries over, so one call can gain several levels: at level 2 with 350 XP,
		// 300 is needed, giving level 3, 50 XP left, 5 points, and 400 needed next.
		while (xp.x >= xp.y)
		{
			xp.x -= xp.y;
			level++;
			ptsStats += 5;
			xp.y = (level + 1) * 100;
		}
	}

	public virtual void StatsUpdated()
	{
		var stats = new Stat[] { vie, mana, vitality, force, dex, agi, magie, resPoison };
		for ( var i = 0; i < stats.Length; i++ )
		{
			stats[i].Calcule();
		}
	}

	public virtual void MaxLife()
	{
		vie.cur = (int)vie.max;
	}

	public virtual void Depop()
	{
		Destroy(gameObject);
	}
}
