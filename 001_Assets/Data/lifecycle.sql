-- App life cycle: the reminder's text, as the notification shows it.
UPDATE local_notification SET description = 'Your energy is full. Time for a dungeon!' WHERE name = 'energy_full';
