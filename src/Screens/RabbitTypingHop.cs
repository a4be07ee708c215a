namespace FenteLix.Screens;

/// <summary>
/// Moves the peer's typing indicator between the top avatar and a spot beside the
/// latest items, one timed hop at a time; a newer transition cancels a pending step.
/// </summary>
internal sealed class RabbitTypingHop
{
	int _run;
	int _items = -1;

	public bool TopAway { get; private set; }

	public bool Beside { get; private set; }

	public bool BesideAway { get; private set; }

	public bool Typing { get; private set; }

	public event System.Action? Changed;

	public readonly record struct Snapshot(bool TopAway, bool Beside, bool BesideAway, bool Typing);

	public Snapshot Now => new(TopAway, Beside, BesideAway, Typing);

	public void Update(bool typing, int items, bool still)
	{
		// _items starts at -1, meaning no count has been seen yet, so the first update never
		// counts as growth.
		var grew = _items >= 0 && items > _items;
		_items = items;
		if (typing != Typing)
		{
			Switch(typing, still);
			return;
		}
		if (!grew || !Typing || !Beside || BesideAway || still) return;
		// New items arrived while standing beside: step away for one hop.
		_run++;
		BesideAway = true;
		Changed?.Invoke();
		// Return beside the items after one hop.
		After(Kit.RabbitMark.DiveSeconds, step: hop => hop.BesideAway = false);
	}

	public void Reset()
	{
		// Forget the item count even when nothing is showing.
		_items = -1;
		if (!TopAway && !Beside && !BesideAway && !Typing) return;
		_run++;
		BesideAway = Typing = Beside = TopAway = false;
		Changed?.Invoke();
	}

	void Switch(bool typing, bool still)
	{
		Typing = typing;
		_run++;
		// When still, jump straight to the final position without a timed hop.
		if (still) { TopAway = Beside = typing; BesideAway = false; }
		else if (typing)
		{
			TopAway = true;
			BesideAway = false;
			After(Kit.RabbitMark.DiveSeconds, step: hop => hop.Beside = true);
		}
		else if (Beside)
		{
			BesideAway = true;
			After(Kit.RabbitMark.DiveSeconds, step: hop =>
			{
				hop.Beside = false;
				hop.BesideAway = false;
				hop.TopAway = false;
			});
		}
		else TopAway = false;
		Changed?.Invoke();
	}

	async void After(double seconds, System.Action<RabbitTypingHop> step)
	{
		// A later transition bumps _run, so a step that was waiting when it happened is dropped.
		var mine = _run;
		await System.Threading.Tasks.Task.Delay(System.TimeSpan.FromSeconds(seconds));
		if (_run != mine) return;
		step(this);
		Changed?.Invoke();
	}
}
