using System.Collections;
using UnityEngine;

namespace Game{		
	/// <summary>
	/// Задает анимацию и ее рандомные переклчючения для телл
	/// </summary>
	public class TellerController : MonoBehaviour {

		private Animator _animator;

		private void Awake()
		{
			/// <summary>
			/// Находим анимацию на префабе телл
			/// </summary>
			_animator = gameObject.GetComponent<Animator>();
		}

		private void Start()
		{
			StartCoroutine(AnimationIdleChanger());
		}

		/// <summary>
		/// Говорит каждые 60 секунд переключать анимацию IDLE на рандомную
		/// </summary>
		private IEnumerator AnimationIdleChanger()
		{
			while (true)
			{
				_animator.SetInteger("IdleID", Random.Range(1, 4));
				yield return new WaitForSeconds(60);
			}
		}
	}	
}
