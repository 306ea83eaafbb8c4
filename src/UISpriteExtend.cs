/*
 * Adds AA, callable on any UISprite with an object key and value.
 */
using UnityEngine;

// 给UISprite定义一些扩展方法
static class UISpriteExtend {
	public static void AA(this UISprite sprite, System.Object key, System.Object value) {
		
	}
}
